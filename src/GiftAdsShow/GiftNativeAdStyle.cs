/*
 * Checks whether a native ad style name is one of a fixed set of allowed names, with separate
 * lists for card styles and big-win styles. Each check returns false for null and otherwise does
 * an exact, case-sensitive lookup in its list.
 */
using System;
using System.Collections.Generic;

namespace GiftAdsShow
{
    public class GiftNativeAdStyle
    {
        /// <summary>
        /// Allowed card style names; whole strings must match, so "Card" or "card " fails.
        /// </summary>
        private static List<string> CardStyle = new List<string>
        {
            "card",
            "card_flat",
            "card_crystal",
            "card_envelope",
            "card_colorborder",
            "card_coolblack",
            "card_mergedblack",
            "card_woody",
            "card_cube",
            "card_radio",
            "card_pad"
        };

        /// <summary>
        /// Allowed big-win names, kept apart from the card list, so "card" fails here.
        /// </summary>
        private static List<string> BigWinStyle = new List<string>
        {
            "big_win_big",
            "big_win_huge",
            "big_win_newgame",
            "big_win_boy",
            "big_win_girl",
            "big_win_dog",
            "big_win_parrot",
            "big_win_cat",
            "big_win_flower",
            "big_win_envelope",
            "big_win_band",
            "big_win_fillbig",
            "big_win_fillhuge"
        };
        
        public static bool isCardAdStyleValid(string style)
        {
            if (style == null)
            {
                return false;
            }
            // Linear search over the eleven card names.
            return CardStyle.Contains(style);
        }
        
        public static bool isBigWinStyleValid(string style)
        {
            if (style == null)
            {
                return false;
            }
            return BigWinStyle.Contains(style);
        }
    }
}
