using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Represents a MIKE1D polygon cross section.
    /// </summary>
    /// <seealso cref="XSBaseRaw" />
    [Obsolete("Use XSBaseRaw, it handles now both XSOpen and XSPolygon")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XSPolygon : XSBaseRaw
    {
        /// Initializes a new instance of the <see cref="XSPolygon"/> class.
        public XSPolygon()
            : base(false)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="XSPolygon" /> class.
        /// </summary>
        /// <param name="xsBaseRaw">The xs base raw.</param>
        public XSPolygon(XSBaseRaw xsBaseRaw)
            : base(xsBaseRaw)
        { }

        /// <summary>
        /// Clone a cross section.
        /// </summary>
        /// <returns>The cloned cross section object.</returns>
        public override object Clone()
        {
            // The new section is built as closed (base(false)) before the values are copied into
            // it.
            XSPolygon xPolygon = new XSPolygon();
            this.CopyValuesToOther(xPolygon);
            return xPolygon;
        }
    }
}
