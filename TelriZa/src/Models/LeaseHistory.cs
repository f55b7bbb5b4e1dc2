/*
 * Groups a resident's leases into four lists; nothing initializes them, so any list may be null.
 */
using System.Collections.Generic;

namespace TelriZa.Models
{
    public class LeaseHistory
    {
        public List<LeaseDetails> Current { get; set; }
        public List<LeaseDetails> Incomplete { get; set; }
        public List<LeaseDetails> Paused { get; set; }
        public List<LeaseDetails> Previous { get; set; }
    }
}
