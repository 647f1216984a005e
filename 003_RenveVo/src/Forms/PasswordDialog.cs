using System.Windows.Forms;

namespace RenveVo.Forms
{
    public class PasswordDialog : Form
    {
        public bool LockTool { get; set; }
    }
}
