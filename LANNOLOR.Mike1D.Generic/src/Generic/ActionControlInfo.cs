using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Container with information of a specific actionType
    /// </summary>
    public class ActionControlInfo
    {
        /// <summary>
        /// Unit defaults to undefined when the action has no unit of its own.
        /// </summary>
        public ActionControlInfo(string id, ActionControlTypes type, eumUnit unit = eumUnit.eumUUnitUndefined)
        {
            Id = id;
            Type = type;
            Unit = unit;
        }

        /// <summary>
        /// User friendly text to display with the actionTypeId
        /// </summary>
        /// <example>For open and close, we could want to show Weir (General Structure)</example>
        public string Id { get; set; }

        /// <summary>
        /// The <see cref="ActionControlTypes"/>
        /// </summary>
        public ActionControlTypes Type { get; set; }

        /// <summary>
        /// Unit of the action
        /// </summary>
        public eumUnit Unit { get; set; }
    }
}
