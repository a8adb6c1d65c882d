/*
 * Holds a name and path pair, set together by the constructor and readable or replaceable
 * afterwards through the Name and Path properties.
 */
namespace Slots.ResourceXml
{
    class Resource1
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string path;

        public string Path
        {
            get { return path; }
            set { path = value; }
        }
        public Resource1(string name, string path)
        {
            this.name = name;
            this.path = path;
        }
    }
}
