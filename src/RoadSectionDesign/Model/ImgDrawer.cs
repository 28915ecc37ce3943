/*
 * Draws the picture part of one section element onto a UC_ElementDrawer canvas. An ImageDrawer
 * holds the EleImage list, the public and private draw details and an ImageDrawBehaviour, and
 * DrawImage hands all of them to the behaviour's PerformDrawImage. Each behaviour creates WPF
 * Image or Border children and rests them on the border surface. The behaviours lay out one offset
 * image, a row of evenly slotted copies, a seeded random mix spread across the width, or a water
 * band. The row and mix behaviours write Count or Ratio back into the private detail and reset its
 * mode to DrawByRatio.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;

using RoadSectionDesign.Helper;
using RoadSectionDesign.UserControls;
using System.Windows;
namespace RoadSectionDesign.Model
{
    /// <summary>
    /// 画出断面中包含的附属物图片
    /// </summary>
    [Serializable]
    public class ImageDrawer
    {
        #region 私有变量
        /// <summary>
        /// Backing field of AttachEleType. Assigning it directly skips the ImageList reload that
        /// the property setter does.
        /// </summary>
        public AttachEleType attachEleType;  //相应的附属物类型
        private string imageDrawerName;                 //绘制器的名称
        private ImageDrawBehaviour drawBehaviour;               //图片的绘制方式
        #endregion

        #region 属性值
        /// <summary>
        /// 绘制的元素图片列表
        /// </summary>
        public List<EleImage> ImageList { get; set; }

        /// <summary>
        /// 图片绘制器名称
        /// </summary>
        public string ImageDrawerName
        {
            get
            {
                #region 判断绘制器名称
                // With exactly one image, that image's name wins and overwrites any name set
                // earlier. With zero or several images, the last value set is returned.
                if (ImageList.Count == 1)
                {
                    imageDrawerName = ImageList[0].ImgName;
                }
                #endregion
                return imageDrawerName;
            }
            set { imageDrawerName = value; }
        }

        /// <summary>
        /// 断面设计中图片公布绘制细节
        /// </summary>
        public PublicImgDrawDetail PubDrawDetail { get; set; }

        /// <summary>
        /// 公布绘制细节基础上的私有绘制细节
        /// </summary>
        public PrivateImgDrawDetail PriDrawDetail { get; set; }

        /// <summary>
        /// 通过判断所选图片的个数决定是否是草图模式
        /// </summary>
        public int SketchNo
        {
            get;
            set;
        }

        /// <summary>
        /// 判断是草图模式还是典型模式，若为草图模式，路径需再添加Sketch与选中的SketchNo
        /// </summary>
        public string SketchPath
        {
            // -1 selects the typical path. Any other value takes the Sketch folder, including the
            // default 0 that is left when the constructor gets an empty list. Both branches read
            // ImageList[0], so the list must not be empty.
            get
            {
                //草图模式
                if (SketchNo != -1)
                {
                    return "pack://application:,,,/Images/Style" + ImageList[0].Style + "/ElementImage/" + this.attachEleType.ToString() + "/Sketch/" + SketchNo.ToString() + ".png";
                }
                else
                {
                    //典型模式
                    return "pack://application:,,,/Images/Style" + ImageList[0].Style + "/ElementImage/" + this.attachEleType.ToString() + "/" + ImageList[0].SequenceNo.ToString() + ".png";
                }
            }
        }

        /// <summary>
        /// 绘制器被选中时的方式
        /// </summary>
        public ImageDrawBehaviour DrawBehaviour
        {
            get { return drawBehaviour; }
            set { drawBehaviour = value; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 通过元素的绘制列表初始化
        /// </summary>
        /// <param name="ImageList">绘制的图片列表</param>
        public ImageDrawer(List<EleImage> ImageList, PublicImgDrawDetail pubDrawDetail,
            PrivateImgDrawDetail priDrawDetail, ImageDrawBehaviour drawBehaviour, AttachEleType attachEleType)
        {
            // ImageList must be assigned before the AttachEleType setter runs below, because that
            // setter rebuilds the list from the current entries; a null list would throw there.
            this.ImageList = ImageList;
            PubDrawDetail = pubDrawDetail;
            PriDrawDetail = priDrawDetail;
            this.DrawBehaviour = drawBehaviour;
            this.AttachEleType = attachEleType;
            // SketchNo is read from the first entry of the list the setter just rebuilt. With an
            // empty list it keeps the default 0.
            if (ImageList.Count > 0)
                SketchNo = ImageList[0].SketchNo;
        }
        
        public AttachEleType AttachEleType
        {
            get { return attachEleType; }
            set
            {
                attachEleType = value;
                // Each current image is swapped for the global entry with the same style and
                // sequence number but the new type, so count and order are kept. A combination
                // with no global entry throws at [0].
                List<EleImage> list = new List<EleImage>();
                foreach (EleImage ei in ImageList)
                {
                    list.Add(GlobalValue.EleImgListObj.GetTypicalEleImageList(ei.Style,
                        attachEleType, ei.SequenceNo)[0]);
                }
                this.ImageList = list;
            }
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 执行具体的断面绘制操作
        /// </summary>
        public void DrawImage(UC_ElementDrawer uc)
        {
            // The behaviour does all the work; the detail objects passed here may be changed by
            // the call.
            this.DrawBehaviour.PerformDrawImage(uc, this.ImageList, this.PubDrawDetail, this.PriDrawDetail);
        }

        /// <summary>
        /// 翻转图片
        /// </summary>
        /// <param name="img"></param>
        public static void TurnImage(Image img)
        {
            #region 翻转图片
            // ScaleX -1 mirrors the image about its left edge, which moves it to the span
            // -Width..0, and the translation by Width brings it back to 0..Width. The group
            // applies its children in order, so the scale must come first, and Width must already
            // be set.
            TransformGroup tfg = new TransformGroup();

            ScaleTransform sTransform = new ScaleTransform();
            sTransform.ScaleX = -1;

            TranslateTransform tTransform = new TranslateTransform();
            tTransform.X = img.Width;
            tTransform.Y = 0;

            tfg.Children.Add(sTransform);
            tfg.Children.Add(tTransform);

            img.RenderTransform = tfg;
            #endregion
        }
        #endregion

    }

    #region 图片绘制器的不同绘制方式类型
    #region 附属物的图片单独而不重复地作为绘制器的绘制方式
    /// <summary>
    /// 附属物的图片单独而不重复地作为绘制器的绘制方式
    /// </summary>
    [Serializable]
    public class SingleImageDraw : ImageDrawBehaviour
    {
        public bool IsGapAvailable
        {
            get
            {
                return false;
            }
        }

        public void PerformDrawImage(UC_ElementDrawer uc, List<EleImage> ImageList, PublicImgDrawDetail pubDrawDetail, PrivateImgDrawDetail priDrawDetail)
        {
            #region 绘制图片
            // Only the first image is drawn; an empty list throws here.
            EleImage ei = ImageList[0];
            Image img = new Image();
            //以绝对路径设置图片的地址
            BitmapImage bi = new BitmapImage(new Uri(ei.ImagePath, UriKind.RelativeOrAbsolute));
            img.Source = bi;
            img.Width = ei.ImgWidth * pubDrawDetail.Scale;
            // Height follows the bitmap's aspect ratio at the scaled width: a 40-wide image of a
            // 100×50 bitmap is 20 high.
            double actualHeight = (img.Width * bi.Height) / bi.Width;

            double ImagePositionX;
            // The element centre is at (Location + 0.5) canvas widths, and Offset shifts the image
            // by a fraction of its width, with its sign flipped when turned. With canvas width
            // 200, Location 0, width 40 and Offset 0.1, the left edge is 100 - 0.6×40 = 76, or 84
            // when turned.
            if (!pubDrawDetail.IsTurned)
                ImagePositionX = (pubDrawDetail.Location + 0.5) * uc.canvas_Main.Width - (0.5 + ei.Offset) * img.Width;
            else
                ImagePositionX = (pubDrawDetail.Location + 0.5) * uc.canvas_Main.Width - (0.5 - ei.Offset) * img.Width;

            // The image bottom rests on the top of the border surface.
            double ImagePositionY = uc.canvas_Main.Height - uc.BorderSurfaceHeight - actualHeight;

            if (pubDrawDetail.IsTurned)
                ImageDrawer.TurnImage(img);

            uc.canvas_Main.Children.Add(img);

            img.SetValue(Canvas.LeftProperty, ImagePositionX);
            img.SetValue(Canvas.TopProperty, ImagePositionY);
            #endregion
        }


        /// <summary>
        /// Returns a fresh instance; this behaviour holds no state to copy.
        /// </summary>
        public ImageDrawBehaviour Clone()
        {
            return new SingleImageDraw();
        }
    }
    #endregion

    #region 将多个图片按照一定的比例呈现的绘制方式
    /// <summary>
    /// 将多个图片按照一定的比例呈现的绘制方式
    /// </summary>
    [Serializable]
    public class ArrayImageDraw : ImageDrawBehaviour
    {
        public bool IsGapAvailable
        {
            get
            {
                return true;
            }
        }
        public void PerformDrawImage(UC_ElementDrawer uc, List<EleImage> ImageList, PublicImgDrawDetail pubDrawDetail, PrivateImgDrawDetail priDrawDetail)
        {
            #region 绘制图片
            EleImage ei = ImageList[0];                 //获得在此绘制器绘制细节下的渲染图片
            BitmapImage img = new BitmapImage(new Uri(ei.ImagePath, UriKind.RelativeOrAbsolute));               //根据相对路径创建位图

            double ActualImgWidth = ei.ImgWidth * pubDrawDetail.Scale;
            // The aspect ratio here comes from the bitmap's pixel size. ActualEleWidth is the slot
            // one image takes: the image width times Ratio.
            double ActualImgHeight = ActualImgWidth * img.PixelHeight / img.PixelWidth;
            double ActualEleWidth = ActualImgWidth * priDrawDetail.Ratio;

            #region 先按照实际元素比例求得绘制图片数量
            // Truncation counts the whole slots that fit. With EleWidthPx 300, a 40-wide image and
            // Ratio 2, slots are 80 wide and 3 images fit (3.75 cut down); ActualWidth then widens
            // each slot to 100.
            int imageCount = (int)(uc.EleWidthPx / ActualEleWidth);

            //最少为1
            if (imageCount < 1) imageCount = 1;

            double ActualWidth = uc.EleWidthPx / imageCount;
            #endregion

            #region 根据绘制细节的绘制方式，确定图片数量
            if (priDrawDetail.DrawArrayImgMode == DrawArrayImgMode.DrawByRatio)
            {
                // Ratio mode records the fitted count in the detail.
                priDrawDetail.Count = imageCount;
            }
            else if (priDrawDetail.DrawArrayImgMode == DrawArrayImgMode.DrawByCount)
            {
                // Ratio is worked out again from the requested count and the scaled image width,
                // so a later ratio-mode draw gives the same count; if it equals MinRatio the
                // fitted count is used instead.
                priDrawDetail.Ratio = (uc.EleWidthPx / priDrawDetail.Count) / ActualImgWidth;

                if (priDrawDetail.Ratio == priDrawDetail.MinRatio)
                {
                    priDrawDetail.Count = imageCount;
                }
                else
                {
                    // Otherwise slots are sized by the requested count: Count 4 on 300 px gives
                    // 75-px slots and a stored Ratio of 75/40 = 1.875.
                    ActualWidth = uc.EleWidthPx / priDrawDetail.Count;
                    imageCount = priDrawDetail.Count;
                }
            }
            #endregion

            //根据图片的偏差值及是否翻转，确定x方向的起始偏移
            double initalImagePositionX = pubDrawDetail.IsTurned ? -ActualImgWidth * ei.Offset / 2.0 : ActualImgWidth * ei.Offset / 2.0;
            // Copies start at Location canvas widths, not at a centre, and each copy is centred in
            // its slot less half the Offset shift. A 60-px slot with a 40-px image leaves 10 px on
            // each side.
            double ImagePositionX = pubDrawDetail.Location * uc.canvas_Main.Width +
                (ActualWidth - ActualImgWidth) / 2.0 - initalImagePositionX;
            double ImagePosition1Y = uc.canvas_Main.Height - uc.BorderSurfaceHeight - ActualImgHeight;

            for (int i = 0; i < imageCount; i++)
            {
                // One BitmapImage is shared by every copy, and each copy is placed one slot width
                // further right.
                Image image = new Image();
                image.Width = ActualImgWidth;
                image.Height = ActualImgHeight;
                image.Source = img;
                Canvas.SetLeft(image, ImagePositionX);
                ImagePositionX += ActualWidth;

                Canvas.SetTop(image, ImagePosition1Y);

                if (pubDrawDetail.IsTurned)
                    ImageDrawer.TurnImage(image);

                uc.canvas_Main.Children.Add(image);

            }
            // The mode is reset after drawing, so a count request affects one draw and later draws
            // rebuild the count from the stored Ratio.
            priDrawDetail.DrawArrayImgMode = DrawArrayImgMode.DrawByRatio;
            #endregion
        }

        public ImageDrawBehaviour Clone()
        {
            return new ArrayImageDraw();
        }
    }
    #endregion

    #region 完全切合元素区域的非机动车图片绘制方式
    /// <summary>
    /// 完全切合元素区域的非机动车图片绘制方式
    /// </summary>
    [Serializable]
    public class SlowTrafficMulticalDraw : ImageDrawBehaviour
    {
        /// <summary>
        /// Seed for picking the remainder images, fixed per instance from a time-seeded Random.
        /// Clone makes a new instance and therefore a new seed.
        /// </summary>
        public int RandomNo = new Random().Next(0, 100);

        public void PerformDrawImage(UC_ElementDrawer uc, List<EleImage> ImageList, PublicImgDrawDetail pubDrawDetail, PrivateImgDrawDetail priDrawDetail)
        {
            if (priDrawDetail.DrawArrayImgMode == DrawArrayImgMode.DrawByRatio)
            {
                // Here Ratio is read as pixels per image, not as a multiplier as in
                // ArrayImageDraw. Convert.ToInt32 rounds to nearest with halves to even, so a
                // width of 300 and Ratio 50 give 6.
                priDrawDetail.Count = Convert.ToInt32(uc.canvas_Main.Width / priDrawDetail.Ratio);
            }

            // A count that gives each image fewer than MinRatio pixels is lowered. For example,
            // Count 10 on 300 px is 30 each, under a MinRatio of 40, so Count becomes 7.5, rounded
            // to 8.
            if (uc.canvas_Main.Width / priDrawDetail.Count < priDrawDetail.MinRatio)
            {
                priDrawDetail.Count = Convert.ToInt32(uc.canvas_Main.Width / priDrawDetail.MinRatio);
            }

            List<Image> imgs = GetImageList(ImageList, pubDrawDetail, priDrawDetail);

            // The width left over after all images is what the gaps share.
            double width = uc.canvas_Main.Width;

            foreach (Image img in imgs)
            {
                width -= img.Width;
            }

            // The fixed seed 40 gives the same gap weights on every draw with the same image
            // count, so redraws keep the layout. There is one weight per gap: before, between and
            // after the images.
            Random ran1 = new Random(40);
            List<int> ranNos = new List<int>();
            for (int i = 0; i < imgs.Count + 1; i++)
            {
                ranNos.Add(ran1.Next(0, 100));
            }

            int rSum = ranNos.Sum();
            // The first image starts after the first gap's share, and each later step adds the
            // image width plus the next gap's share. With 60 px left over and weights summing to
            // 200, a weight of 50 makes a 15-px gap.
            double ImagePositionX1 = pubDrawDetail.Location * uc.canvas_Main.Width + width * ranNos[0] / rSum;

            for (int i = 0; i < imgs.Count; i++)
            {
                double ImagePositionY = uc.canvas_Main.Height - uc.BorderSurfaceHeight - imgs[i].Height;

                Canvas.SetLeft(imgs[i], ImagePositionX1);
                ImagePositionX1 += (width * ranNos[i + 1] / rSum + imgs[i].Width);

                Canvas.SetTop(imgs[i], ImagePositionY);
                uc.canvas_Main.Children.Add(imgs[i]);

            }

            if (priDrawDetail.DrawArrayImgMode == DrawArrayImgMode.DrawByCount)
            {
                // In count mode the stored Ratio becomes pixels per image, so the next ratio-mode
                // draw recomputes the same Count.
                priDrawDetail.Ratio = uc.canvas_Main.Width / priDrawDetail.Count;
            }
            priDrawDetail.DrawArrayImgMode = DrawArrayImgMode.DrawByRatio;
        }

        /// <summary>
        /// Builds Count images: Count / ImageList.Count full rounds, each seeded with 50 plus the
        /// round number, then Count % ImageList.Count extra images seeded with RandomNo. Count 8
        /// over 3 images gives 2 rounds of 3 plus 2 extra. An empty ImageList throws on the integer
        /// division.
        /// </summary>
        public List<Image> GetImageList(List<EleImage> ImageList, PublicImgDrawDetail pubDrawDetail, PrivateImgDrawDetail priDrawDetail)
        {
            List<Image> imgList = new List<Image>();

            for (int j = 0; j < priDrawDetail.Count / ImageList.Count; j++)
            {
                Random ran = new Random(50 + j);
                List<int> ranNos1 = new List<int>();
                for (int i = 0; i < ImageList.Count; i++)
                {
                    // After the i-th call, the i-th entry of ranNos1 picks the image, so each
                    // round's order depends only on its seed.
                    NumberManager.RandomNoUnrepeated(ran, ranNos1, 0, ImageList.Count);

                    EleImage ei = ImageList[(ranNos1[i])];
                    BitmapImage img = new BitmapImage(new Uri(ei.ImagePath, UriKind.RelativeOrAbsolute));

                    double ImgWidth = ei.ImgWidth * pubDrawDetail.Scale;
                    double ImgHeight = ImgWidth * img.PixelHeight / img.PixelWidth;

                    #region 设置图片的属性
                    Image image = new Image();
                    image.Width = ImgWidth;
                    image.Height = ImgHeight;
                    image.Source = img;
                    #endregion
                    imgList.Add(image);
                }
            }

            List<int> ranNos2 = new List<int>();
            for (int j = 0; j < priDrawDetail.Count % ImageList.Count; j++)
            {
                // A new Random with the same seed is made on each pass while ranNos2 keeps
                // growing, and the j-th extra image uses the j-th entry of that list.
                Random ran = new Random(RandomNo);
                NumberManager.RandomNoUnrepeated(ran, ranNos2, 0, ImageList.Count);

                EleImage ei = ImageList[ranNos2[j]];
                BitmapImage img = new BitmapImage(new Uri(ei.ImagePath, UriKind.RelativeOrAbsolute));

                double ImgWidth = ei.ImgWidth * pubDrawDetail.Scale;
                double ImgHeight = ImgWidth * img.PixelHeight / img.PixelWidth;

                #region 设置图片的属性
                Image image = new Image();
                image.Width = ImgWidth;
                image.Height = ImgHeight;
                image.Source = img;
                #endregion

                imgList.Add(image);
            }

            return imgList;
        }
        public bool IsGapAvailable
        {
            get
            {
                return true;
            }
        }

        public ImageDrawBehaviour Clone()
        {
            return new SlowTrafficMulticalDraw();
        }
    }
    #endregion

    #region 水面绘制方式
    [Serializable]
    public class WaterDraw : ImageDrawBehaviour
    {
        /// <summary>
        /// Starts at 4 but is overwritten by every draw.
        /// </summary>
        public double waterHeight = 4;

        public void PerformDrawImage(UC_ElementDrawer uc, List<EleImage> ImageList, PublicImgDrawDetail pubDrawDetail, PrivateImgDrawDetail priDrawDetail)
        {
            // The first Water style for style index 0 is used, whatever the section's style.
            SurfaceStyle surfaceStyle = new SurfaceStyleTypes().GetMatchedSurfaceStyle(SurfaceType.Water, 0)[0];
            // The element height is negated and then scaled: an EleHeight of -2 with EleScale 20
            // gives a 40-px band.
            waterHeight = -uc.RelativeElement.EleHeight;

            Border b = new Border();
            surfaceStyle.UpdateSurfaceStyle(b, new Grid());
            b.Width = uc.canvas_Main.Width;
            b.Height = waterHeight * GlobalValue.EleScale;

            double ImageLocationX = 0;

            // The band spans the whole canvas width from x = 0, and its bottom sits on the border
            // surface.
            double ImageLocationY = uc.canvas_Main.Height - uc.BorderSurfaceHeight - b.Height;

            uc.canvas_Main.Children.Add(b);

            Canvas.SetLeft(b, ImageLocationX);
            Canvas.SetTop(b, ImageLocationY);
        }

        /// <summary>
        /// The clone does not copy waterHeight; it starts at 4 until it draws.
        /// </summary>
        public ImageDrawBehaviour Clone()
        {
            return new WaterDraw();
        }


        public bool IsGapAvailable
        {
            get
            {
                return false;
            }
        }
    }
    #endregion
}
#endregion
