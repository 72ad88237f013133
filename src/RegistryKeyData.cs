namespace DynamicWebDisclosure
{
    public class RegistryKeyData
    {
        public string root;
        public string subkey;
    }
}
