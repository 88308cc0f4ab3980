/*
 * Lets an item supply its image key, state image index and small image.
 */
using System.Drawing;


namespace RaceCon.GuiLayer
{
  public interface IImageProvider
  {
    string getImageKey();
    int getStateImageIndex();
    Image getImageSmall2D();
  }
}
