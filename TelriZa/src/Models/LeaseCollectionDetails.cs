/*
 * A List of LeaseInformation under its own name, adding no members.
 */
using System.Collections.Generic;

namespace TelriZa.Models
{
    public class LeaseCollectionDetails : List<LeaseInformation>
    {
        public LeaseCollectionDetails()
        {

        }
    }
}
