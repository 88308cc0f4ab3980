/*
 * Keeps one shared 16x16 ImageList plus a map from each provider's image key to its index in that
 * list, so elements with the same key reuse one image. getImage and getImageIndex append a missing
 * image on first request, while updateImages walks a TreeNode hierarchy, assigns indices and
 * appends all new images in one batch at the end. Map and list must stay in step, because each
 * stored index is the position the image is expected to occupy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Common.Logging;

namespace RaceCon.GuiLayer
{
    public static class RCImageList
    {
        public static ImageList Instance;

        /// <summary>
        /// Tag of the empty placeholder image that elements without an icon of their own show.
        /// </summary>
        public static readonly object EmptyImageTag = new object();
        /// <summary>
        /// Image key to index in Instance.Images; an entry is written before its bitmap is added,
        /// using the list count at that moment.
        /// </summary>
        private static readonly Dictionary<string, int> mKeyToIndexMap;

        static RCImageList()
        {
            Instance = new ImageList();
            Instance.ColorDepth = ColorDepth.Depth24Bit;
            Instance.ImageSize = new Size(16, 16);
            Instance.TransparentColor = Color.Transparent;

            mKeyToIndexMap = new Dictionary<string, int>();
        }

        /// <summary>
        /// Creates a throwaway provider through T's parameterless constructor just to read its key
        /// and image; without such a constructor a MissingMethodException is logged and null
        /// returned.
        /// </summary>
        public static Image GetImage<T> ()
            where T:IImageProvider
        {
            try
            {
                T provider = Activator.CreateInstance<T>();
                return provider != null? getImage(provider) : null;
            }
            catch (MissingMethodException e)
            {
                RcLogger.Error(typeof(RCImageList), $"An error occurred while getting the image of the type {typeof(T)}", e);
            }

            return null;
        }

        public static Image getImage(IImageProvider element)
        {
            if (element != null)
            {
                string imageKey = element.getImageKey();
                if (mKeyToIndexMap.TryGetValue(imageKey, out var index))				//----- 二回目以降はキーも格納されているので登録済のインデックスを取得 -----
                {
                    return Instance.Images[index];
                }
                else
                {
                    try
                    {
                        // The next appended image lands at the current count: with 5 images listed
                        // it gets index 5.
                        mKeyToIndexMap[imageKey] = Instance.Images.Count;
                        var image = new Bitmap(element.getImageSmall2D());		//----- 初めてのときはキーに登録されていないので追加する -----
                        Instance.Images.Add(image);
                        return image;
                    }
                    catch (Exception e)
                    {
                        RcLogger.Error(typeof(RCImageList), $"An error occurred while getting the image of the element {element}", e);
                    }
                }
            }
            return null;
        }

        public static int getImageIndex(IImageProvider element)
        {
            string imageKey = element.getImageKey();
            if (mKeyToIndexMap.TryGetValue(imageKey, out var index))    //----- 二回目以降はキーも格納されているので登録済のインデックスを取得 -----
            {
                return index;
            }
            else                                                        //----- 初めてのときはキーに登録されていないので追加する -----
            {
                try
                {
                    index = Instance.Images.Count;
                    mKeyToIndexMap[imageKey] = index;
                    Instance.Images.Add(new Bitmap(element.getImageSmall2D()));
                    return index;
                }
                catch (Exception e)
                {
                    RcLogger.Error(typeof(RCImageList), $"An error occurred while getting the image index of the element {element}", e);
                    // On failure index 0 is returned, so the node shows the first image in the
                    // list.
                    return 0;
                }
            }
        }

        /// <summary>
        /// imageSet is null only on the outermost call; nested calls share it to collect pending
        /// bitmaps, and only the outermost call adds them to the list.
        /// </summary>
        public static void updateImages (TreeNodeCollection elementColl, HashSet<Image> imageSet = null)
        {
            bool isAllComplete = false;
            if (imageSet == null)
            {
                isAllComplete = true;
                imageSet = new HashSet<Image>();
            }

            for (int i = elementColl.Count-1; i >= 0; --i)
            {
                TreeNode elementNode = elementColl[i];
                // Every node's Tag must be an IImageProvider, or this cast throws.
                var imageProvider = (IImageProvider)elementNode.Tag;
                string imageKey = imageProvider.getImageKey();
                if (!mKeyToIndexMap.TryGetValue(imageKey, out var index))               //----- キーの有無を確認 -----
                {
                    // Pending images are not in Instance.Images yet, so they are counted too: with
                    // 10 listed and 2 pending, the next new key gets index 12.
                    index = Instance.Images.Count + imageSet.Count;
                    mKeyToIndexMap[imageKey] = index;                                   //----- キーを登録 -----
                    imageSet.Add(new Bitmap(imageProvider.getImageSmall2D()));          //----- HashSetに追加-----
                }

                elementNode.ImageIndex = elementNode.SelectedImageIndex = index;
                elementNode.StateImageIndex = imageProvider.getStateImageIndex();
                updateImages(elementNode.Nodes, imageSet);
            }

            if (isAllComplete && imageSet.Count > 0)
            {
                var arr = new Image[imageSet.Count];
                imageSet.CopyTo(arr);
                Instance.Images.AddRange(arr);                                          //----- ImageListに登録 -----
            }
        }
    }
}
