/*
 * Describes a toolbox entry: its name, category index, tooltip content and context menu items,
 * with setters for category and name.
 */
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
  public interface IToolboxItem
  {
    string Name { get; }
    int getCategoryIndex();
    void setCategoryIndex(int index);
    void setToolboxItemName(string newName);
    string getToolTipText();
    string getToolTipTitle();
    ToolTipIcon getToolTipIcon();
    ToolStripMenuItem[] getContextMenuItems();
  }
}
