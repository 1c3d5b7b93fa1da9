/*
 * Holds a named piece of raw HTML and writes it into an HTML log: Write has the summary begin an
 * item with Name, then copies InnerHtml to the writer unchanged.
 */
using System;
using System.IO;

namespace LANNOLOR.Mike1D.Generic
{
    public class HtmlContentSection : IHTMLSectionItem
    {
        #region Constructors

        public HtmlContentSection()
        {
        }
        
        public HtmlContentSection(string name):this()
        {
            this.Name = name;
        }

        #endregion

        #region Properties

      

        public string InnerHtml { get; set; }


        #endregion
        #region Implementation of IHTMLSectionItem

        public void Write(HTMLLog summary, TextWriter w)
        {
            summary.WriteItemBegin(w, this.Name);
            
            // A null InnerHtml writes nothing after the item begin.
            if (this.InnerHtml != null)
            {
                // Appends a newline only when one is missing, so the output ends in exactly one.
                if (InnerHtml.EndsWith(Environment.NewLine))
                    w.Write(this.InnerHtml);
                else
                    w.WriteLine(this.InnerHtml);
            }
         }

        #endregion
        #region Name

        public string Name { get; set; }
	
        #endregion
        
    }
}
