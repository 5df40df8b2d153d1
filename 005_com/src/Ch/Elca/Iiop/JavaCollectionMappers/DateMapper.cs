/*
 * Converts between java.util.Date values, whose Offset counts milliseconds from the epoch stored
 * in s_javaOffsetBase, and System.DateTime. One millisecond is 10,000 ticks, so each direction
 * multiplies or divides by 10,000 and adds or subtracts the epoch.
 */
using System;

namespace Ch.Elca.Iiop.JavaCollectionMappers {


  /// <summary>
  /// Maps an java.util.Date instance to a System.DateTime instance.
  /// </summary>
  public class DateMapper : Ch.Elca.Iiop.Idl.ICustomMapper {

    /// <summary>the start of the time-stamp-base of java</summary>
    private static System.DateTime s_javaOffsetBase;

    static DateMapper() {
      // calculate start time
      System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-GB");
      // according to the documentation for java.util.Date
      s_javaOffsetBase = new System.DateTime(1970, 1, 1, 0, 0, 0, ci.Calendar); 
    }

    /// <see cref="Ch.Elca.Iiop.Idl.ICustomMapper.CreateClsForIdlInstance"/>
    public object CreateClsForIdlInstance(object idlInstance) {      
      java.util._DateImpl javaDate = (java.util._DateImpl) idlInstance;
      // convert milli-secs to ticks
      long ticks = javaDate.Offset * 10000;
      System.DateTime systimestamp;
      // The sign split keeps every TimeSpan positive. Example: Offset -500 gives -5,000,000 ticks,
      // so the result is half a second before the epoch; ToLocalTime then treats this
      // Unspecified-kind value as UTC.
      if (ticks >= 0) {
        systimestamp = s_javaOffsetBase + new System.TimeSpan(ticks);
      } else {
        systimestamp = s_javaOffsetBase - new System.TimeSpan((ticks * -1));
      }
      return systimestamp.ToLocalTime();
    }

    /// <see cref="Ch.Elca.Iiop.Idl.ICustomMapper.CreateIdlForClsInstance"/>
    public object CreateIdlForClsInstance(object clsInstance) {
      java.util._DateImpl javaDate = new java.util._DateImpl();
      System.DateTime utcDateTime = (System.DateTime) clsInstance;
      // always perform calculations in utc!
      utcDateTime = utcDateTime.ToUniversalTime();
      long ticks;
      if (utcDateTime >= s_javaOffsetBase) {
        System.TimeSpan timespan = utcDateTime - s_javaOffsetBase;
        ticks = timespan.Ticks;
      } else {
        ticks = -1 * ((s_javaOffsetBase - utcDateTime).Ticks); // stretch minus
      }
      // convert to milli-secs
      javaDate.Offset = ticks / 10000;
      return javaDate;
    }

  }

}
