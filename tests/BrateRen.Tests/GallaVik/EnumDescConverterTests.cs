/*
 * Tests of GallaVik.Converter.EnumDescConverter and the GallaVik.Extensions that rest on it: the
 * [Description] text of a value under any of its names, and texts and names read back as values.
 */
using System;
using System.Linq;
using GallaVik.Converter;
using GallaVik.Enum;
using GallaVik.Extensions;
using Xunit;

namespace BrateRen.Tests.GallaVik
{
    public class EnumDescConverterTests
    {
        [Fact]
        public void EveryNameOfAValueShowsTheDescriptionOfThatValue()
        {
            Assert.Equal("0.2° @ 80Hz", EnumDescConverter.GetDescription(ScanFrequencys.x025));
            Assert.Equal("0.1° @ 40Hz", ScanFrequencys.x013.GetDescription());
            Assert.Equal(EnumDescConverter.GetDescription(ImperialEnum.EtherNet), EnumDescConverter.GetDescription(ImperialEnum.Ethernet));
            Assert.Equal("Median filter", EnumDescConverter.GetDescription(NavigationDataFilterType.MEDIAN));
            Assert.Equal("Navigation", EnumDescConverter.GetDescription(ProjectModel.NAV350));
        }

        [Fact]
        public void AValueWithoutDescriptionShowsItsName()
        {
            Assert.Equal("Dark", EnumDescConverter.GetDescription(ThemesEnum.Dark));
        }

        [Fact]
        public void NamesReadBackAsNumbersWhateverTheirCase()
        {
            Assert.Equal((int)NavigationDataFilterType.MedianMeanFilter, EnumDescConverter.GetEnumValue<NavigationDataFilterType>("MEDIANMEAN"));
            Assert.Equal((int)NavigationDataFilterType.None, EnumDescConverter.GetEnumValue<NavigationDataFilterType>("OFF"));
            Assert.Equal((int)NavigationDataFilterType.MeanFilter, EnumDescConverter.GetEnumValue<NavigationDataFilterType>("meanfilter"));
            Assert.Throws<ArgumentException>(() => EnumDescConverter.GetEnumValue<NavigationDataFilterType>("GAUSS"));
        }

        [Fact]
        public void DescriptionsReadBackAsValues()
        {
            Assert.Equal(ProjectModel.NAVIGATION, EnumDescConverter.GetEnumValueFromDescription<ProjectModel>("Navigation"));
            Assert.Equal(ObjectSize.SIX, EnumDescConverter.GetEnumValueFromDescription<ObjectSize>("150mm"));
            Assert.Throws<ArgumentException>(() => EnumDescConverter.GetEnumValueFromDescription<ProjectModel>("ROD 300"));
        }

        [Fact]
        public void FileFormatDescriptionsAreLabelAndPatternPairs()
        {
            foreach (FileFormatsEnum format in System.Enum.GetValues(typeof(FileFormatsEnum)))
            {
                var parts = EnumDescConverter.GetDescription(format).Split('|');
                Assert.Equal(2, parts.Length);
                Assert.StartsWith("*.", parts[1]);
            }
        }

        [Fact]
        public void ObjectSizesCountFrom20mmTo500mm()
        {
            var sizes = Enumerable.Range(0, 9).Select(i => EnumDescConverter.GetDescription((ObjectSize)i));
            Assert.Equal(new[] { "20mm", "30mm", "40mm", "50mm", "60mm", "70mm", "150mm", "200mm", "500mm" }, sizes);
        }

        [Fact]
        public void TypedNumbersReadWithPointOrComma()
        {
            Assert.True("12.5".TryConvertToDouble(out double point));
            Assert.Equal(12.5, point);
            Assert.True("-0,1".TryConvertToDouble(out double comma));
            Assert.Equal(-0.1, comma);
            Assert.False("-".TryConvertToDouble(out _));
            Assert.False("1x".TryConvertToDouble(out _));
        }

        [Fact]
        public void MillimetresConvertToInches()
        {
            Assert.Equal(1.0, MeasurmentConverter.ToInches(25.4), 10);
            Assert.Equal(19.685, MeasurmentConverter.ToInches(500), 3);
        }
    }
}
