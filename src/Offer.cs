using System.Collections.Generic;

namespace DynamicWebDisclosure
{
    /// <summary>
    /// Layout of one offer screen: canvas size, an absolute background URI and its components.
    /// </summary>
    public class Offer
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public string Background { get; set; }
        public List<OfferComponents> Components { get; set; }
    }
}
