/*
 * Builds DateTime expression-tree nodes by pairing an operator tag or a function name with a
 * lambda. The tag or name, the lambda and the child expressions go to generic TypeOp node classes,
 * which apply the lambda to the children's values. Arithmetic and comparisons carry
 * BinaryOperatorType tags, while Max, Min, Now and the component extractors are named functions.
 * Three of the numeric extractors delegate to private helpers at the end of the file, which
 * compute fractional years and days from tick counts. String input becomes a DateTime through a
 * parser that yields DateTime.MinValue on failure.
 */
using System;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// Operations on DateTime Expression trees.
    /// </summary>
    public class DateTimeOp
    {
        public static IExpression<TimeSpan> Sub(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            // Both operands are DateTime values, and the result is the TimeSpan between them,
            // which is negative when the right value is later.
            return new TypeOp.BinaryOperatorFunc<DateTime, TimeSpan>(BinaryOperatorType.Sub, left, right, (l, r) => l - r);
        }

        public static IExpression<DateTime> SubSpan(IExpression<DateTime> left, IExpression<TimeSpan> right)
        {
            // This uses the same Sub tag as above, but the right operand is a TimeSpan and the
            // result is a shifted DateTime. The DateTime operator throws
            // ArgumentOutOfRangeException if the result would fall before DateTime.MinValue.
            return new TypeOp.BinaryOperatorFunc<DateTime, TimeSpan, DateTime>(BinaryOperatorType.Sub, left, right, (l, r) => l - r);
        }

        public static IExpression<DateTime> AddSpan(IExpression<DateTime> left, IExpression<TimeSpan> right)
        {
            return new TypeOp.BinaryOperatorFunc<DateTime, TimeSpan, DateTime>(BinaryOperatorType.Add, left, right, (l, r) => l + r);
        }

        public static IExpression<bool> Equal(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            // DateTime.Equals compares tick counts only, so two values with equal ticks but a
            // different Kind count as equal. The relational lambdas below compare the same way.
            return new TypeOp.BinaryOperatorFunc<DateTime, bool>(BinaryOperatorType.Equal, left, right, DateTime.Equals);
        }

        public static IExpression<bool> Lesser(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            return new TypeOp.BinaryOperatorFunc<DateTime, bool>(BinaryOperatorType.Lesser, left, right, (l, r) => l < r);
        }

        public static IExpression<bool> Greater(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            return new TypeOp.BinaryOperatorFunc<DateTime, bool>(BinaryOperatorType.Greater, left, right, (l, r) => l > r);
        }

        public static IExpression<bool> LesserOrEqual(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            return new TypeOp.BinaryOperatorFunc<DateTime, bool>(BinaryOperatorType.LesserOrEqual, left, right, (l, r) => l <= r);
        }

        public static IExpression<bool> GreaterOrEqual(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            return new TypeOp.BinaryOperatorFunc<DateTime, bool>(BinaryOperatorType.GreaterOrEqual, left, right, (l, r) => l >= r);
        }

        public static IExpression<bool> NotEqual(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            return new TypeOp.BinaryOperatorFunc<DateTime, bool>(BinaryOperatorType.NotEqual, left, right, (l, r) => l != r);
        }

        public static IExpression<DateTime> Max(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            // On a tie the right operand is returned. Because equal values have equal ticks, this
            // only matters when their Kind differs. Min below behaves the same way.
            return new TypeOp.BinaryFunc<DateTime>("Max", left, right, (l, r) => l > r ? l : r);
        }

        public static IExpression<DateTime> Min(IExpression<DateTime> left, IExpression<DateTime> right)
        {
            return new TypeOp.BinaryFunc<DateTime>("Min", left, right, (l, r) => l < r ? l : r);
        }

        public static IExpression<DateTime> Now()
        {
            // DateTime.Now is read inside the lambda, so each evaluation gives the local time at
            // that moment, not the time when the node was built.
            return new TypeOp.NullaryFunc<DateTime>("Now", () => DateTime.Now);
        }

        public static IExpression<int> Year(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("Year", arg, ts => ts.Year);
        }

        public static IExpression<int> Month(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("Month", arg, ts => ts.Month);
        }

        public static IExpression<int> Day(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("Day", arg, ts => ts.Day);
        }

        public static IExpression<int> Hour(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("Hour", arg, ts => ts.Hour);
        }

        public static IExpression<int> Minute(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("Minute", arg, ts => ts.Minute);
        }

        public static IExpression<int> Second(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("Second", arg, ts => ts.Second);
        }

        public static IExpression<int> Millis(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("Millis", arg, ts => ts.Millisecond);
        }

        public static IExpression<long> Ticks(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFunc<DateTime, long>("Ticks", arg, ts => ts.Ticks);
        }

        public static IExpression<int> DayOfWeek(IExpression<DateTime> arg)
        {
            // Sunday, which .NET numbers as 0, is remapped to 7, so the result runs from Monday 1
            // to Sunday 7. DayOfWeek0 below keeps the .NET numbering, from Sunday 0 to Saturday 6.
            return new TypeOp.UnaryFuncInt<DateTime>("DayOfWeek", arg, ts => (int)ts.DayOfWeek == 0 ? 7 : (int)ts.DayOfWeek);
        }

        public static IExpression<int> DayOfWeek0(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("DayOfWeek0", arg, ts => (int)ts.DayOfWeek);
        }
        
        public static IExpression<int> DayOfYear(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFuncInt<DateTime>("DayOfYear", arg, ts => ts.DayOfYear);
        }

        public static IExpression<double> TotalYears(IExpression<DateTime> arg)
        {
            // The method group binds to the private TotalYears(DateTime) overload below, because
            // that is the only overload taking a DateTime.
            return new TypeOp.UnaryFunc<DateTime, double>("TotalYears", arg, TotalYears);
        }

        public static IExpression<double> YearFraction(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFunc<DateTime, double>("YearFraction", arg, YearFraction);
        }

        public static IExpression<double> DayFraction(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFunc<DateTime, double>("DayFraction", arg, DayFraction);
        }

        public static IExpression<TimeSpan> TimeOfDay(IExpression<DateTime> arg)
        {
            return new TypeOp.UnaryFunc<DateTime, TimeSpan>("TimeOfDay", arg, ts => ts.TimeOfDay);
        }

        public static IExpression<DateTime> DateTimeFromString(IExpression<string> arg)
        {
            return new TypeOp.UnaryFunc<string, DateTime>("DateTimeFromString", arg, ParseDateTimeString);
        }

        /// <summary>
        /// The result is the year plus the elapsed share of that calendar year, measured in ticks.
        /// The year's length is the tick span from its first day to the next year's first day, so a
        /// leap year counts as 366 days. For example, noon on the 183rd day of a 365-day year is
        /// 182.5 days in, giving year + 0.5.
        /// </summary>
        private static double TotalYears(DateTime dateTime)
        {
            int year = dateTime.Year;
            var startOfYear = new DateTime(year, 1, 1);
            // For year 9999 the next year lies beyond DateTime.MaxValue, so AddYears throws
            // ArgumentOutOfRangeException.
            var startOfNextYear = startOfYear.AddYears(1);
            double ticksInThisYear = startOfNextYear.Ticks - startOfYear.Ticks;
            double fractionOfYear = (dateTime.Ticks - startOfYear.Ticks) / ticksInThisYear;
            return year + fractionOfYear;
        }

        private static double YearFraction(DateTime dateTime)
        {
            // Subtracting the integer year leaves only the elapsed share, which lies in the range
            // [0, 1).
            return TotalYears(dateTime) - dateTime.Year;
        }

        private static double DayFraction(DateTime dateTime)
        {
            // This is the share of the day elapsed, in the range [0, 1). For example, 18:00 gives
            // 0.75.
            return dateTime.TimeOfDay.TotalDays;
        }

        /// <summary>
        /// TryParse uses the current culture's formats. A null or unparseable string returns
        /// DateTime.MinValue instead of throwing, so a failed parse looks the same as a genuine
        /// minimum value.
        /// </summary>
        private static DateTime ParseDateTimeString(string dateTime)
        {
            if (DateTime.TryParse(dateTime, out DateTime result))
            {
                return result;
            }
            else
            {
                return DateTime.MinValue;
            }
        }
    }
}
