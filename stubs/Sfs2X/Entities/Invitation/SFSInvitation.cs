// Stand-in for the SmartFox 2X client's SFSInvitation (the stand-in server sends no invitations).
namespace Sfs2X.Entities.Invitation
{
    public class SFSInvitation
    {
    }
}
