// Stand-in for the SmartFox 2X client's Buddy: another user in my buddy list, as the server sends it.
namespace Sfs2X.Entities
{
    using System.Collections.Generic;
    using Sfs2X.Entities.Variables;

    public class Buddy
    {
        internal readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        public int Id { get; internal set; }
        public string Name { get; internal set; }
        public string NickName { get; internal set; }
        public bool IsOnline { get; internal set; }

        public UserVariable GetVariable(string name)
        {
            UserVariable variable;
            return variables.TryGetValue(name, out variable) ? variable : null;
        }
    }
}
