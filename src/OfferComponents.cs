namespace DynamicWebDisclosure
{
    /// <summary>
    /// One canvas element. Type decides which fields are read, for example Link only for "Link" and
    /// IsChecked only for "Checkbox".
    /// </summary>
    public class OfferComponents
    {
        public string Type { get; set; }
        public string ID { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double PosX { get; set; }
        public double PosY { get; set; }
        public double FontSize { get; set; }
        public bool IsChecked { get; set; }
        public string Link { get; set; }
        public string Content { get; set; }
    }
}
