using System.Collections.Generic;

namespace TelriZa.Models
{
    /// <summary>
    /// One page of the onboarding carousel.
    /// </summary>
    public class OnBoardDetail
    {
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class OnBoardDetailsCollection : List<OnBoardDetail>
    {
    }
}
