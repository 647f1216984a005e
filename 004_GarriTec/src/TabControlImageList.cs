using System.ComponentModel;
using System.Windows.Forms;

namespace GarriTec
{
    /// <summary>
    /// A designer component that holds the images of a tab control's tabs.
    /// </summary>
    public class TabControlImageList : Component
    {
        public TabControlImageList() { }

        public TabControlImageList(IContainer container)
        {
            container.Add(this);
        }

        public ImageList ImageList { get; set; }
    }
}
