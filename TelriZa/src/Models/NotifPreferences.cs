namespace TelriZa.Models
{
    /// <summary>
    /// The channels the resident gets notifications on. Two are equal when every channel is.
    /// </summary>
    public class NotifPreferences
    {
        public bool Email { get; set; }
        public bool Push { get; set; }
        public bool Text { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            return obj is NotifPreferences other
                && Email == other.Email
                && Push == other.Push
                && Text == other.Text;
        }

        public override int GetHashCode()
        {
            return (Email ? 1 : 0) + (Push ? 2 : 0) + (Text ? 4 : 0);
        }
    }
}
