namespace DynamicWebDisclosure
{
    public class User
    {
        public string SessionId { get; set; }
        public string AuthId { get; set; }
        public string CountryCode { get; set; }
    }
}
