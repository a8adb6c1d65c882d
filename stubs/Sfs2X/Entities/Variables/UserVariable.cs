// Stand-in for the SmartFox 2X client's UserVariable (room and buddy variables are of this type too).
namespace Sfs2X.Entities.Variables
{
    public class UserVariable
    {
        public UserVariable(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }

        public string GetStringValue() { return (string)Value; }
        public bool GetBoolValue() { return (bool)Value; }
        public int GetIntValue() { return (int)Value; }
    }
}
