using System;
using System.ComponentModel;

namespace Console.Shared
{
    public enum MSG_ICON_CHECK_TYPE
    {
        /// <summary>
        /// -1 means no check box is shown; the other values are implicitly 0 and 1.
        /// </summary>
        NONE = -1, //no check box
        UNCHECKED, //a un checked
        CHECKED,  //checked
        ICON_TYPE_UNCHECKED = UNCHECKED,
        ICON_TYPE_CHECKED = CHECKED,
    }

    public enum MessageOrderType
    {
        BOTTOM = 0,
        TOP = 1,
        // the names MessagesPanel uses: new messages appended at the bottom, prepended at the top, or the view left where it is
        NewAppend = BOTTOM,
        NewPrepend = TOP,
        NewScroll = 2
    }

    [TypeConverterAttribute(typeof(EnumDescriptionConverter))]
    public enum HORIZONTAL_ALIGNMENT
    {
        /// <summary>
        /// The numbering starts at 1, so default(HORIZONTAL_ALIGNMENT) is 0, which is not a named
        /// value.
        /// </summary>
        [DescriptionLocalized(typeof(Resources), "HORIZONTAL_ALIGNMENT_LEFT")]
        Left = 1,
        [DescriptionLocalized(typeof(Resources), "HORIZONTAL_ALIGNMENT_CENTER")]
        Center = 2,
        [DescriptionLocalized(typeof(Resources), "HORIZONTAL_ALIGNMENT_RIGHT")]
        Right = 3
    }

    public enum ImageLocationEx
    {
        /// <summary>
        /// Values from 1 to 11 are the explicit placements; 0 leaves the choice to the control.
        /// </summary>
        Default = 0x0000,
        MiddleLeft = 1,
        MiddleCenter = 2,
        MiddleRight = 3,
        TopCenter = 4,
        TopLeft = 5,
        TopRight = 6,
        BottomCenter = 7,
        BottomLeft = 8,
        BottomRight = 9,
        Stretch = 10,
        Zoom = 11,
        ResizedExcludingAspectRatio = 12,
        ResizedIncludingAspectRatio = 13,
        ScaleImage = 14,
        ScaleImageCropped = 15
    }
}
