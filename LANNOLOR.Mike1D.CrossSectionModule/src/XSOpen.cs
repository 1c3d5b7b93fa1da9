using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Represents a MIKE1D open cross section.
    /// </summary>
    /// <seealso cref="XSBaseRaw" />
    [Obsolete("Use XSBaseRaw, it handles now both XSOpen and XSPolygon")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class XSOpen : XSBaseRaw
    {
        /// Initializes a new instance of the <see cref="XSOpen"/> class.
        public XSOpen()
            : base(true)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="XSOpen" /> class.
        /// </summary>
        /// <param name="xsBaseRaw">The xs base raw.</param>
        public XSOpen(XSBaseRaw xsBaseRaw)
            : base(xsBaseRaw)
        { }

        /// <summary>
        /// Clone a cross section.
        /// </summary>
        /// <returns>The cloned cross section object.</returns>
        public override object Clone()
        {
            // CopyValuesToOther fills the new open section with this section's state.
            var xOpen = new XSOpen();
            CopyValuesToOther(xOpen);
            return xOpen;
        }
    }
}
