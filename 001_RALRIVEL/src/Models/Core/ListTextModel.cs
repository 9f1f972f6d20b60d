/*
 * Holds one entry of a text list read from JSON and turns its numeric TextTypeID into display
 * flags: line, bullet, paragraph size, link, image, and top and bottom spacing. Setting TextTypeID
 * fills every flag. Setting Index afterwards only adjusts top spacing for bullets. Index needs
 * TextTypeID to be set already, because it parses the stored string.
 */
using Core;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace RALRIVEL.Models.Core
{
    public class ListTextModel : WCCModel
    {
        string _listText;
        string _textTypeID;
        int _index;
        [JsonProperty("ListText")]
        public string ListText
        {
            get
            { return _listText; }
            set
            {
                // Null is ignored, so the previous text stays. Otherwise the text is trimmed and
                // every pair of adjacent spaces is removed outright rather than collapsed. For
                // example, " a  b " becomes "a  b" and then "ab".
                if (value != null)
                    _listText = value.Trim().Replace("  ", "");
            }
        }
        [JsonProperty("SlideInternalSecs")]
        public string SlideInternalSecs { get; set; }
        [JsonProperty("TextTypeID")]
        public string TextTypeID
        {
            get { return _textTypeID; }
            set
            {
                // The raw string is kept even when it is not one of the handled codes. Null stops
                // here and leaves every flag unchanged.
                _textTypeID = value;
                if (value == null)
                    return;
                // int.Parse throws FormatException for non-numeric text. Codes outside 1–6 match
                // no case and leave the flags as they were. Each case sets all eight flags, so a
                // later code fully replaces an earlier one. Code 1 is a line with top spacing
                // only, and 2 is a bullet with no spacing. Codes 3 and 4 are default and large
                // paragraphs, 5 is a link, and 6 is a link that is also an image; these last four
                // get spacing above and below.
                switch (int.Parse(value))
                {
                    case 1:
                        IsBullet = false;
                        IsParagraphDefault = false;
                        IsParagraphLarge = false;
                        IsLine = true;
                        IsTopSpacingRequired = true;
                        IsBottomSpacingRequired = false;
                        IsLink = false;
                        IsImage = false;
                        break;
                    case 2:
                        IsBullet = true;
                        IsParagraphDefault = false;
                        IsParagraphLarge = false;
                        IsLine = false;
                        IsLink = false;
                        IsTopSpacingRequired = false;
                        IsBottomSpacingRequired = false;
                        IsImage = false;
                        break;
                    case 3:
                        IsParagraphLarge = false;
                        IsParagraphDefault = true;
                        IsBullet = false;
                        IsLine = false;
                        IsLink = false;
                        IsTopSpacingRequired = true;
                        IsBottomSpacingRequired = true;
                        IsImage = false;
                        break;
                    case 4:
                        IsParagraphLarge = true;
                        IsParagraphDefault = false;
                        IsBullet = false;
                        IsLine = false;
                        IsLink = false;
                        IsTopSpacingRequired = true;
                        IsBottomSpacingRequired = true;
                        IsImage = false;
                        break;
                    case 5:
                        IsParagraphLarge = false;
                        IsParagraphDefault = false;
                        IsBullet = false;
                        IsLine = false;
                        IsLink = true;
                        IsTopSpacingRequired = true;
                        IsBottomSpacingRequired = true;
                        IsImage = false;
                        break;
                    case 6:
                        IsParagraphLarge = false;
                        IsParagraphDefault = false;
                        IsBullet = false;
                        IsLine = false;
                        IsLink = true;
                        IsTopSpacingRequired = true;
                        IsBottomSpacingRequired = true;
                        IsImage = true;
                        break;
                }

            }
        }
        public bool IsLine { get; set; }
        public bool IsLink { get; set; }
        public string Link { get; set; }
        public bool IsBullet { get; set; }
        public bool IsParagraphLarge { get; set; }
        public bool IsParagraphDefault { get; set; }
        public bool IsImage { get; set; }
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                // TextTypeID must be set first: while it is still null, Int32.Parse throws
                // ArgumentNullException. Only bullets (code 2) react. The first bullet (index 0)
                // gets top spacing and later bullets lose it, overriding what TextTypeID set.
                // Other codes keep their spacing.
                int num = Int32.Parse(this._textTypeID);
                if (num == 2 && value == 0)
                {
                    IsTopSpacingRequired = true;
                    return;
                }
                if (num == 2 && value != 0)
                {
                    IsTopSpacingRequired = false;
                    return;
                }

            }
        }
        /// <summary>
        /// Written by both the TextTypeID and Index setters, so for bullets whichever setter runs
        /// last decides the value.
        /// </summary>
        public bool IsTopSpacingRequired { get; set; }
        public bool IsBottomSpacingRequired { get; set; }
        public string ListTextImage { get; set; }
        public ImageSource ListImageSource { get; set; }
    }
}
