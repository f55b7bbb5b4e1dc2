/*
 * Holds the data for one menu row: its label, icon, target page or action, and layout flags. New
 * rows default to having a child and not being last.
 */
using System;
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    public class MenuData
    {
        public MenuData()
        {
            HasChild = true;
            IsLastRow = false;
        }
        public string Name { get; set; }
        public string IconSource { get; set; }
        public bool IsLastRow { get; set; }
        public bool HasChild { get; set; }
        public Page Page { get; set; }
        public Action MenuAction { get; set; }
    }
}
