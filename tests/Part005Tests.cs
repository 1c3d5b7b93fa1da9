using System;
using LANNOLOR.Generic.MikeZero;
using Xunit;

namespace LANNOLOR.Tests
{
    public class Part005Tests
    {
        [Fact]
        public void EumValue_ConvertsBetweenUserAndBaseUnits()
        {
            // Water level held in feet: 10 ft is 3.048 m, and a value set in SI comes back in feet.
            var level = new EUMValue(eumUnit.eumUfeet, eumItem.eumIWaterLevel, "Level", 10.0);
            Assert.Equal(3.048, level.InSI(), 9);
            Assert.True(level.Set(6.096, true));
            Assert.Equal(20.0, level.UserValue, 9);
            level.ConvertUnit(eumUnit.eumUmeter);
            Assert.Equal(6.096, level.UserValue, 9);

            // Temperatures convert with an offset: 212 deg F is 100 deg C, -40 is the same in both.
            var temp = new EUMValue(eumUnit.eumUdegreeFahrenheit, eumItem.eumIItemUndefined, 212.0);
            Assert.Equal(100.0, temp.InSI(), 9);
            Assert.True(temp.Set(-40.0, true));
            Assert.Equal(-40.0, temp.UserValue, 9);
        }

        [Fact]
        public void EumValue_EnforcesBoundsInUserUnit()
        {
            var depth = new EUMValue();
            depth.Define((long)eumItem.eumIWaterDepth, "Depth", "DEPTH", 5.0, 0.0, 10.0, (long)eumUnit.eumUfeet);

            // 3.5 m is 11.48 ft, above the 10 ft maximum; the value is kept.
            Assert.False(depth.Set(3.5, true));
            Assert.Equal(5.0, depth.UserValue);
            Assert.True(depth.Set(10.0, false));
            Assert.Throws<ArgumentException>(() => depth.UserValue = -0.1);

            // A bound that would exclude the current value is refused; an exclusive bound at the
            // value too.
            Assert.Throws<ArgumentException>(() => depth.SetUpperBound(9.0, false, true));
            Assert.Throws<ArgumentException>(() => depth.SetUpperBound(10.0, false, false));
            depth.SetUpperBound(3.048, true, true);
            Assert.Equal("[0..10]", depth.BoundsToString());
            Assert.False(depth.Set(10.5, false));
        }

        [Fact]
        public void EumValue_RefusesUnitNotBelongingToItem()
        {
            Assert.Throws<ArgumentException>(() => new EUMValue(eumUnit.eumUm3PerSec, eumItem.eumIWaterLevel, 1.0));

            var flow = new EUMValue(eumUnit.eumUft3PerSec, eumItem.eumIDischarge, 1.0);
            Assert.Throws<ArgumentOutOfRangeException>(() => flow.ConvertUnit(eumUnit.eumUmeter));
            Assert.Equal(eumUnit.eumUft3PerSec, flow.EumUnit);

            // Adding a value of another item is refused; the same item in another unit is
            // converted into the first operand's unit.
            var level = new EUMValue(eumUnit.eumUmeter, eumItem.eumIWaterLevel, 1.0);
            Assert.Throws<ArgumentException>(() => level.EumUnit = eumUnit.eumUm3PerSec);
            Assert.Throws<ArgumentException>(() => flow + level);
            var sum = flow + new EUMValue(eumUnit.eumUliterPerSec, eumItem.eumIDischarge, 28.316846592);
            Assert.Equal(2.0, sum.UserValue, 9);
        }
    }
}
