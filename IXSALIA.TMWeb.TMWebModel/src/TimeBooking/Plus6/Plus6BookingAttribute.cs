using System;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking.Plus6
{
    /// <summary>
    /// The sign by which a Plus 6 terminal marks a booking type, e.g. "+" for come.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class Plus6BookingAttribute : Attribute
    {
        public Plus6BookingAttribute(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; }
    }
}
