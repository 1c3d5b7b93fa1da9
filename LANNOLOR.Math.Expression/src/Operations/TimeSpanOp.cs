/*
 * Builds TimeSpan expression nodes. Negation, addition, subtraction and comparisons become
 * operator nodes tagged with the matching UnaryOperatorType or BinaryOperatorType. Abs, Max, Min,
 * component parts, totals, ticks and conversions from numbers become function nodes named after
 * the operation. Every node wraps a delegate over TimeSpan members, so overflow and range errors
 * surface when the node is evaluated, not when the tree is built.
 */
using System;

namespace LANNOLOR.Math.Expression.Operations
{
    /// <summary>
    /// Operations on TimeSpan Expression trees.
    /// </summary>
    public class TimeSpanOp
    {
        public static IExpression<TimeSpan> Negate(IExpression<TimeSpan> arg)
        {
            // Negating TimeSpan.MinValue throws OverflowException, since its positive counterpart
            // does not fit.
            return new TypeOp.UnaryOperatorFunc<TimeSpan>(UnaryOperatorType.Negate, arg, ts => ts.Negate());
        }

        public static IExpression<TimeSpan> Add(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            // Throws OverflowException when the sum or difference passes TimeSpan.MaxValue or
            // MinValue.
            return new TypeOp.BinaryOperatorFunc<TimeSpan, TimeSpan>(BinaryOperatorType.Add, left, right, (l, r) => l + r);
        }

        public static IExpression<TimeSpan> Sub(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            return new TypeOp.BinaryOperatorFunc<TimeSpan, TimeSpan>(BinaryOperatorType.Sub, left, right, (l, r) => l - r);
        }

        public static IExpression<bool> Equal(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            return new TypeOp.BinaryOperatorFunc<TimeSpan, bool>(BinaryOperatorType.Equal, left, right, (l, r) => l == r);
        }

        public static IExpression<bool> NotEqual(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            return new TypeOp.BinaryOperatorFunc<TimeSpan, bool>(BinaryOperatorType.NotEqual, left, right, (l, r) => l != r);
        }

        public static IExpression<bool> Lesser(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            return new TypeOp.BinaryOperatorFunc<TimeSpan, bool>(BinaryOperatorType.Lesser, left, right, (l, r) => l < r);
        }

        public static IExpression<bool> Greater(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            return new TypeOp.BinaryOperatorFunc<TimeSpan, bool>(BinaryOperatorType.Greater, left, right, (l, r) => l > r);
        }

        public static IExpression<bool> LesserOrEqual(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            return new TypeOp.BinaryOperatorFunc<TimeSpan, bool>(BinaryOperatorType.LesserOrEqual, left, right, (l, r) => l <= r);
        }

        public static IExpression<bool> GreaterOrEqual(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            return new TypeOp.BinaryOperatorFunc<TimeSpan, bool>(BinaryOperatorType.GreaterOrEqual, left, right, (l, r) => l >= r);
        }

        /// <summary>
        /// Example: -01:30:00 gives 01:30:00. TimeSpan.MinValue throws OverflowException, as in
        /// Negate.
        /// </summary>
        public static IExpression<TimeSpan> Abs(IExpression<TimeSpan> arg)
        {
            // Duration is the absolute value of a span.
            return new TypeOp.UnaryFunc<TimeSpan>("Abs", arg, ts => ts.Duration());
        }

        public static IExpression<TimeSpan> Max(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            // As for DateTime, ties go to the right operand.
            return new TypeOp.BinaryFunc<TimeSpan>("Max", left, right, (l, r) => l > r ? l : r);
        }

        public static IExpression<TimeSpan> Min(IExpression<TimeSpan> left, IExpression<TimeSpan> right)
        {
            // Equal spans hold the same ticks, so which side is returned on a tie makes no
            // difference to the value.
            return new TypeOp.BinaryFunc<TimeSpan>("Min", left, right, (l, r) => l < r ? l : r);
        }

        public static IExpression<int> Days(IExpression<TimeSpan> arg)
        {
            // Days, Hours, Minutes and Seconds are whole components and carry the span's sign. For
            // 36 hours, Days is 1 and Hours is 12; for -36 hours they are -1 and -12.
            return new TypeOp.UnaryFuncInt<TimeSpan>("Days", arg, ts => ts.Days);
        }

        public static IExpression<int> Hours(IExpression<TimeSpan> arg)
        {
            return new TypeOp.UnaryFuncInt<TimeSpan>("Hours", arg, ts => ts.Hours);
        }

        public static IExpression<int> Minutes(IExpression<TimeSpan> arg)
        {
            return new TypeOp.UnaryFuncInt<TimeSpan>("Minutes", arg, ts => ts.Minutes);
        }

        public static IExpression<int> Seconds(IExpression<TimeSpan> arg)
        {
            return new TypeOp.UnaryFuncInt<TimeSpan>("Seconds", arg, ts => ts.Seconds);
        }

        public static IExpression<double> TotalDays(IExpression<TimeSpan> arg)
        {
            // Totals are fractional. For 36 hours TotalDays is 1.5 and TotalHours is 36.
            return new TypeOp.UnaryFunc<TimeSpan, double>("TotalDays", arg, ts => ts.TotalDays);
        }

        public static IExpression<double> TotalHours(IExpression<TimeSpan> arg)
        {
            return new TypeOp.UnaryFunc<TimeSpan, double>("TotalHours", arg, ts => ts.TotalHours);
        }

        public static IExpression<double> TotalMinutes(IExpression<TimeSpan> arg)
        {
            return new TypeOp.UnaryFunc<TimeSpan, double>("TotalMinutes", arg, ts => ts.TotalMinutes);
        }

        public static IExpression<double> TotalSeconds(IExpression<TimeSpan> arg)
        {
            return new TypeOp.UnaryFunc<TimeSpan, double>("TotalSeconds", arg, ts => ts.TotalSeconds);
        }

        public static IExpression<long> Ticks(IExpression<TimeSpan> arg)
        {
            // Ticks are 100-nanosecond units held in a long, so unlike the other parts they lose
            // no precision.
            return new TypeOp.UnaryFunc<TimeSpan, long>("Ticks", arg, ts => ts.Ticks);
        }

        public static IExpression<TimeSpan> TimeSpanFromDays(IExpression<double> arg)
        {
            // The From* conversions throw OverflowException for values outside the TimeSpan range
            // and ArgumentException for NaN, both when the node is evaluated.
            return new TypeOp.UnaryFunc<double, TimeSpan>("TimeSpanFromDays", arg, TimeSpan.FromDays);
        }

        public static IExpression<TimeSpan> TimeSpanFromHours(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double, TimeSpan>("TimeSpanFromHours", arg, TimeSpan.FromHours);
        }

        public static IExpression<TimeSpan> TimeSpanFromMinutes(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double, TimeSpan>("TimeSpanFromMinutes", arg, TimeSpan.FromMinutes);
        }

        public static IExpression<TimeSpan> TimeSpanFromSeconds(IExpression<double> arg)
        {
            return new TypeOp.UnaryFunc<double, TimeSpan>("TimeSpanFromSeconds", arg, TimeSpan.FromSeconds);
        }

        public static IExpression<TimeSpan> TimeSpanFromTicks(IExpression<long> arg)
        {
            // FromTicks is exact, because a TimeSpan stores its length as ticks.
            return new TypeOp.UnaryFunc<long, TimeSpan>("TimeSpanFromTicks", arg, TimeSpan.FromTicks);
        }
    }
}
