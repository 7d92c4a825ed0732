/*
 * Entity for a contact message that holds the sender's name, email, phone number and message text.
 */
namespace MapSuite_using_MVC.Models
{
    public partial class UserMessage
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string PhoneNo { get; set; }
        public string Message { get; set; }
    }
}
