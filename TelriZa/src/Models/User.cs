/*
 * A bindable model of a user's id, names, email and two phone numbers. All six setters go through
 * SetProperty of the NotifyPropertyChanged base, so a change to any of them can notify bound
 * views.
 */
using TelriZa.Common;

namespace TelriZa.Models
{
    public class User : NotifyPropertyChanged
    {
        private long id;
        private string firstName;
        private string lastName;
        private string emailId;
        private string primaryPhoneNumber;
        private string secondaryPhoneNumber;

        public long Id { get => id; set => SetProperty(ref id, value); }
        public string FirstName { get => firstName; set => SetProperty(ref firstName, value); }
        public string LastName { get => lastName; set => SetProperty(ref lastName, value); }
        public string EmailId { get => emailId; set => SetProperty(ref emailId, value); }
        public string PrimaryPhoneNumber { get => primaryPhoneNumber; set => SetProperty(ref primaryPhoneNumber, value); }
        public string SecondaryPhoneNumber { get => secondaryPhoneNumber; set => SetProperty(ref secondaryPhoneNumber, value); }
    }
}
