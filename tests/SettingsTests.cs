/*
 * Checks that SettingsModel comes back whole from JSON and that Reset restores its defaults. Also
 * checks that IntItem and DoubleBehaviorItem refuse out-of-range values without changing the
 * setting.
 */
using System.Collections.Generic;
using VideoSegmentPlayer.PropertyTypes;
using VideoSegmentPlayer.PropertyTypes.Assets;
using VideoSegmentPlayer.Utilities;
using VideoSegmentPlayer.ViewModels;
using Xunit;

namespace VideoSegmentPlayer.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsComeBackWholeAndResetGivesTheDefaults()
        {
            // A fresh model's constructor runs Reset, so this text holds the defaults.
            var defaults = JsonStringSerializer.SerializedToString(new SettingsModel());
            var settings = new SettingsModel
            {
                SecondsNoModifiers = 1.5, SecondsWithAltModifiers = 2.5, SecondsWithCntlModifier = 3.5,
                SecondsWithCntlAltModifier = 4.5, MaximumNumberOrRecentFiles = 7, WindowOpacity = 45,
                AutoPlayFile = true, AutoOpenLastFile = false, IsTopMost = false
            };
            var json = JsonStringSerializer.SerializedToString(settings);

            var back = JsonStringSerializer.DeSerializeFromString<SettingsModel>(json);

            // Serializing the read-back model again gives the same text, so every property made
            // the trip.
            Assert.Equal(json, JsonStringSerializer.SerializedToString(back));
            // Without this, the Reset check below would pass even if no value had changed.
            Assert.NotEqual(defaults, json);
            back.Reset();
            Assert.Equal(defaults, JsonStringSerializer.SerializedToString(back));
        }

        [Fact]
        public void IntItemRefusesAValueOutsideItsRangeAndStillAnnouncesIt()
        {
            var settings = new SettingsModel();
            var item = new IntItem("Window Opacity (percent)", SettingsType.Ui, () => settings.WindowOpacity,
                i => settings.WindowOpacity = i, new MinMaxValidator<int>(100, 20));
            var announced = new List<string>();
            item.PropertyChanged += (sender, e) => announced.Add(e.PropertyName);

            item.Value = 5;
            // 5 is refused, so opacity keeps the 80 that Reset gave it.
            Assert.Equal(80, settings.WindowOpacity);
            item.Value = 100;
            Assert.Equal(100, item.Value);
            // Each write announces Value once, the refused one as well.
            Assert.Equal(new[] { "Value", "Value" }, announced);
        }

        [Fact]
        public void DoubleBehaviorItemRefusesAValueOutsideItsRange()
        {
            var settings = new SettingsModel();
            // MinValue and MaxValue are set here because otherwise both stay 0 and nothing but 0
            // would pass.
            var item = new DoubleBehaviorItem("Seconds w no Modifiers", SettingsType.Timing, () => settings.SecondsNoModifiers,
                i => settings.SecondsNoModifiers = i, "000.0") { MinValue = 0.1, MaxValue = 600d };

            item.Value = 0.05;
            // 0.05 is below the minimum of 0.1, so the default of 10 stays; 0.1 then passes
            // because the bounds are inclusive.
            Assert.Equal(10, settings.SecondsNoModifiers);
            item.Value = 0.1;
            Assert.Equal(0.1, item.Value);
        }
    }
}
