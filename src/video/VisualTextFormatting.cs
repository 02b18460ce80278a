/*
 * Builds display text from the current play item's fields and from the current date and time.
 * FormatTextWithPlayItemDetails either returns a single field or fills placeholders in a template.
 * FormatTextWithDateTime passes its text to DateTime.ToString as a format string.
 */
using System;
using com.torrino.common;
using com.torrino.player;

namespace com.torrino.video
{
    /// <summary>
    /// </summary>
    public static class VisualTextFormatting
    {
        /// <summary>
        ///     Formats the text with play item details.
        /// </summary>
        /// <param name="playItem">Play item</param>
        /// <param name="textToFormat">The text to format.</param>
        /// <returns></returns>
        public static string FormatTextWithPlayItemDetails(PlayItem playItem, string textToFormat)
        {
            string newText = string.Empty;

            // Without a play item the result is an empty string, whatever the template.
            if (playItem != null)
            {
                // An empty template falls back to the artist and title joined by a spaced dash.
                if (textToFormat == string.Empty)
                {
                    newText = playItem.Artist + " - " + playItem.Title;
                }
                else if (textToFormat.ToLower().Trim() == GLOBAL.PLAYITEM_ARTIST.ToLower())
                {
                    // A template that is just the artist or title keyword, ignoring case and
                    // surrounding spaces, yields that one field.
                    newText = playItem.Artist;
                }
                else if (textToFormat.ToLower().Trim() == GLOBAL.PLAYITEM_TITLE.ToLower())
                {
                    newText = playItem.Title;
                }
                else
                {
                    newText = textToFormat;
                    // Each placeholder is matched in three casings only: as defined, all lower
                    // case and all upper case, so any other mix of cases stays in the text.
                    // Replacements run in order, so text brought in by an earlier value is itself
                    // searched for later placeholders.
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_ARTIST, playItem.Artist);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_ARTIST.ToLower(), playItem.Artist);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_ARTIST.ToUpper(), playItem.Artist);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_TITLE, playItem.Title);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_TITLE.ToLower(), playItem.Title);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_TITLE.ToUpper(), playItem.Title);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_GENRE, playItem.Genre1);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_GENRE.ToLower(), playItem.Genre1);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_GENRE.ToUpper(), playItem.Genre1);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_DURATION, playItem.Duration);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_DURATION.ToLower(), playItem.Duration);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_DURATION.ToUpper(), playItem.Duration);
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_BPM, playItem.Bpm.ToString());
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_BPM.ToLower(), playItem.Bpm.ToString());
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_BPM.ToUpper(), playItem.Bpm.ToString());
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_ERA, playItem.Era.ToString());
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_ERA.ToLower(), playItem.Era.ToString());
                    newText = newText.Replace(GLOBAL.PLAYITEM_PLACEHOLDER_ERA.ToUpper(), playItem.Era.ToString());
                    // Turns the two-character sequences backslash-n and backslash-t typed into a
                    // template into real newline and tab characters.
                    newText = newText.Replace(@"\n", "\n");
                    newText = newText.Replace(@"\t", "\t");
                }
            }
            return newText;
        }

        /// <summary>
        ///     Called when [on test date time].
        /// </summary>
        /// <param name="textToFormat">The text to format.</param>
        /// <returns></returns>
        public static string FormatTextWithDateTime(string textToFormat)
        {
            if (textToFormat == string.Empty)
            {
                // An empty format makes DateTime.ToString use its general format, the same as G,
                // with the current culture.
                return DateTime.Now.ToString(string.Empty);
            }
            // Any standard or custom date and time format string is accepted; an invalid one
            // throws FormatException, which is not caught here.
            return DateTime.Now.ToString(textToFormat);
        }
    }
}
