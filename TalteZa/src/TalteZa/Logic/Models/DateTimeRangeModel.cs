/*
 * Converts a DateTimeRange to a plain settable model and back: GetModel copies the range's
 * settings together with its computed interval, and GetRange chooses a DateTimeRange constructor
 * from the model's flags.
 */
using System;
using ELMEVEX;

namespace TalteZa.Logic.Models {
  public class DateTimeRangeModel {
    public bool IsCustomRange { get; set; }
    public bool IsInfinityStart { get; set; }
    public bool IsInfinityEnd { get; set; }
    public bool IsFixedNow { get; set; }
    public DateTimePart FixedType { get; set; }
    public DateTimePart RangeType { get; set; }
    public int Offset { get; set; }
    public int Size { get; set; }
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
  }
  public static class DateTimeRangeExtension {
    public static DateTimeRangeModel GetModel( this DateTimeRange range ) {
      // Start and End hold the interval as GetInterval computes it during this call.
      var interval = range.GetInterval();
      return new DateTimeRangeModel {
        IsCustomRange = range.IsCustomRange,
        IsInfinityStart = range.IsInfinityStart,
        IsInfinityEnd = range.IsInfinityEnd,
        IsFixedNow = range.IsFixedNow,
        RangeType = range.RangeType,
        FixedType = range.FixedType,
        Offset = range.Offset,
        Size = range.Size,
        Start = interval.Start,
        End = interval.End
      };
    }
    public static DateTimeRange GetRange( this DateTimeRangeModel model ) {
      // Both ends infinite outranks every other flag and gives a default-constructed range.
      if( model.IsInfinityStart && model.IsInfinityEnd ) {
        return new DateTimeRange();
      }
      if( model.IsCustomRange ) {
        return new DateTimeRange( model.Start, model.End );
      } else if( model.IsFixedNow ) {
        // Only the sign of Offset survives here: 3 passes true, while 0 or -2 pass false.
        return new DateTimeRange( model.RangeType, model.Offset > 0, model.Size, model.FixedType );
      } else {
        return new DateTimeRange( model.RangeType, model.Offset, model.Size, model.IsInfinityStart, model.IsInfinityEnd );
      }
    }
  }
}
