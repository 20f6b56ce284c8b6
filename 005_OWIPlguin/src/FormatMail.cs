/*
 * Pairs an Outlook save-as format with a display text, both fixed at construction; ToString
 * returns the text and Format returns the format.
 */
using Microsoft.Office.Interop.Outlook;

namespace OWIPlguin
{
    public class FormatMail
    {
        OlSaveAsType m_format;
        string m_text;
        public FormatMail(OlSaveAsType format, string text)
        {
            m_format = format;
            m_text = text;
        }
        public OlSaveAsType Format
        {
            get
            {
                return m_format;
            }
        }
        public override string ToString()
        {
            return m_text;
        }
    }
}
