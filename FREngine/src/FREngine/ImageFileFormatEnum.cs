/*
 * File formats passed to IImage.WriteToFile. No values are written out, so each name takes its
 * position counting from zero, and the number the engine receives depends entirely on this order.
 */
using System.Runtime.InteropServices;

namespace FREngine
{
    public enum ImageFileFormatEnum
    {
        /// <summary>
        /// This member is 0 and each later one counts up by one, so IFF_PDF is 30 and IFF_Odp, the
        /// last, is 59.
        /// </summary>
        IFF_UnknownFormat,
        IFF_BmpBwUncompressed,
        IFF_BmpGrayUncompressed,
        IFF_BmpColorUncompressed,
        IFF_DcxBwPackbits,
        IFF_DcxGrayPackbits,
        IFF_DcxColorPackbits,
        IFF_JpegGrayJfif,
        IFF_JpegColorJfif,
        IFF_PcxBwPackbits,
        IFF_PcxGrayPackbits,
        IFF_PcxColorPackbits,
        IFF_PngBwPng,
        IFF_PngGrayPng,
        IFF_PngColorPng,
        IFF_TiffBwUncompressed,
        IFF_TiffBwCcittGroup3,
        IFF_TiffBwCcittGroup3Fax,
        IFF_TiffBwCcittGroup4,
        IFF_TiffBwPackbits,
        IFF_TiffGrayUncompressed,
        IFF_TiffGrayPackbits,
        IFF_TiffGrayJpegJfif,
        IFF_TiffColorUncompressed,
        IFF_TiffColorPackbits,
        IFF_TiffColorJpegJfif,
        IFF_TiffGrayABBYYLossless,
        IFF_TiffColorABBYYLossless,
        IFF_Jpeg2kGray,
        IFF_Jpeg2kColor,
        IFF_PDF,
        /// <summary>
        /// IFF_TiffBwLZW is 31; inserting any member above this line would shift it and every value
        /// below.
        /// </summary>
        IFF_TiffBwLZW,
        IFF_TiffGrayLZW,
        IFF_TiffColorLZW,
        IFF_TiffBwZip,
        IFF_TiffGrayZip,
        IFF_TiffColorZip,
        IFF_GifBwLZW,
        IFF_GifGrayLZW,
        IFF_GifColorLZW,
        IFF_DjVuBw,
        IFF_DjVuGray,
        IFF_DjVuColor,
        IFF_JBIG2,
        IFF_WdpBw,
        IFF_WdpGray,
        IFF_WdpColor,
        IFF_Wic,
        /// <summary>
        /// IFF_Doc is 48, and the members from here down to IFF_Odp name document formats rather
        /// than raster image formats.
        /// </summary>
        IFF_Doc,
        IFF_DocX,
        IFF_Rtf,
        IFF_Html,
        IFF_Txt,
        IFF_Odt,
        IFF_Xls,
        IFF_XlsX,
        IFF_Ods,
        IFF_Ppt,
        IFF_PptX,
        IFF_Odp
    }

}
