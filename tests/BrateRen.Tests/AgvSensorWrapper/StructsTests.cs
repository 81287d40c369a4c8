/*
 * Tests of the anticollision wrapper structs of 016 Structs.cs over the SDK stand-in's native
 * memory: each property keeps what is set without touching its neighbours (a warning spot keeps
 * the low 8 bits, a delay the low 16, so 300 and 44 are one spot), and == / != compare every field
 * by its stored value, with the same reference or two nulls equal and a single null unequal.
 * WUncoverZone is left out: it has no constructor.
 */
using System;
using System.Linq;
using Com.AgvSensorWrapper.Structs;
using WEnumerations;
using Xunit;

namespace BrateRen.Tests.AgvSensorWrapper
{
    public class StructsTests
    {
        /// <summary>One wrapper type: how to make one, its operators, and per field a setter, a getter and the value read back.</summary>
        private sealed class Case
        {
            public string Name;
            public Func<object> New;
            public Func<object, object, bool> Same, Differ;
            public (string Name, Action<object> Set, Func<object, object> Get, object Expected)[] Fields;
        }

        private static Case Make<T>(Func<T> make, Func<T, T, bool> same, Func<T, T, bool> differ,
            params (string, Action<T>, Func<T, object>, object)[] fields) where T : class => new Case
        {
            Name = typeof(T).Name,
            New = make,
            Same = (a, b) => same((T)a, (T)b),
            Differ = (a, b) => differ((T)a, (T)b),
            Fields = fields.Select(f => (f.Item1, (Action<object>)(o => f.Item2((T)o)), (Func<object, object>)(o => f.Item3((T)o)), f.Item4)).ToArray()
        };

        private static readonly Case[] Cases =
        {
            Make(() => new WFieldName(), (a, b) => a == b, (a, b) => a != b,
                ("FieldNumber", s => s.FieldNumber = 7, s => s.FieldNumber, 7),
                ("MainName", s => s.MainName = "Main", s => s.MainName, "Main"),
                ("NearZoneName", s => s.NearZoneName = "Near", s => s.NearZoneName, "Near"),
                ("MiddleZoneName", s => s.MiddleZoneName = "Middle", s => s.MiddleZoneName, "Middle"),
                ("FarZoneName", s => s.FarZoneName = "Far", s => s.FarZoneName, "Far")),
            Make(() => new WObjectSize(), (a, b) => a == b, (a, b) => a != b,
                ("Near", s => s.Near = ObjSizeEnum.Object30mm, s => s.Near, ObjSizeEnum.Object30mm),
                ("Middle", s => s.Middle = ObjSizeEnum.Object40mm, s => s.Middle, ObjSizeEnum.Object40mm),
                ("Far", s => s.Far = ObjSizeEnum.Object50mm, s => s.Far, ObjSizeEnum.Object50mm)),
            Make(() => new WWarningSpot(), (a, b) => a == b, (a, b) => a != b,
                ("Near", s => s.Near = 300, s => s.Near, 44u),
                ("Middle", s => s.Middle = 511, s => s.Middle, 255u),
                ("Far", s => s.Far = 257, s => s.Far, 1u)),
            Make(() => new WOnOffDelay(), (a, b) => a == b, (a, b) => a != b,
                ("Near", s => s.Near = 70000, s => s.Near, 4464u),
                ("Middle", s => s.Middle = 65537, s => s.Middle, 1u),
                ("Far", s => s.Far = 131071, s => s.Far, 65535u)),
            Make(() => new WActiveLevel(), (a, b) => a == b, (a, b) => a != b,
                ("Level1", s => s.Level1 = ActiveLevelEnum.High, s => s.Level1, ActiveLevelEnum.High),
                ("Level2", s => s.Level2 = ActiveLevelEnum.High, s => s.Level2, ActiveLevelEnum.High),
                ("Level3", s => s.Level3 = ActiveLevelEnum.High, s => s.Level3, ActiveLevelEnum.High),
                ("Level4", s => s.Level4 = ActiveLevelEnum.High, s => s.Level4, ActiveLevelEnum.High),
                ("ErrorLevel", s => s.ErrorLevel = ActiveLevelEnum.High, s => s.ErrorLevel, ActiveLevelEnum.High)),
            Make(() => new WOutputFunction(), (a, b) => a == b, (a, b) => a != b,
                ("Output1", s => s.Output1 = FunctionEnum.NearField, s => s.Output1, FunctionEnum.NearField),
                ("Output2", s => s.Output2 = FunctionEnum.MiddleField, s => s.Output2, FunctionEnum.MiddleField),
                ("Output3", s => s.Output3 = FunctionEnum.FarField, s => s.Output3, FunctionEnum.FarField),
                ("Output4", s => s.Output4 = FunctionEnum.Contamination, s => s.Output4, FunctionEnum.Contamination)),
            Make(() => new WAgvSensorLeds(), (a, b) => a == b, (a, b) => a != b,
                ("ContaminationLed", s => s.ContaminationLed = true, s => s.ContaminationLed, true),
                ("StatusLed", s => s.StatusLed = true, s => s.StatusLed, true),
                ("LogoLed", s => s.LogoLed = true, s => s.LogoLed, true)),
        };

        private static object[] Read(Case c, object wrapper) => c.Fields.Select(f => f.Get(wrapper)).ToArray();

        [Fact]
        public void EachPropertyKeepsWhatIsSetWithinItsWidthAndLeavesTheOthers()
        {
            foreach (Case c in Cases)
            {
                object[] fresh = Read(c, c.New());
                for (int i = 0; i < c.Fields.Length; i++)
                {
                    object wrapper = c.New();
                    c.Fields[i].Set(wrapper);
                    object[] expected = (object[])fresh.Clone();
                    expected[i] = c.Fields[i].Expected;
                    Assert.True(expected.SequenceEqual(Read(c, wrapper)), c.Name + "." + c.Fields[i].Name);
                }
            }
        }

        [Fact]
        public void EqualityComparesEveryField()
        {
            foreach (Case c in Cases)
            {
                object a = c.New();
                Assert.True(c.Same(a, c.New()) && !c.Differ(a, c.New()), c.Name);
                foreach (var field in c.Fields)
                {
                    object b = c.New(), alike = c.New();
                    field.Set(b);
                    field.Set(alike);
                    Assert.True(!c.Same(a, b) && c.Differ(a, b), c.Name + "." + field.Name);
                    Assert.True(c.Same(alike, b) && !c.Differ(alike, b), c.Name + "." + field.Name + " alike");
                }
            }
        }

        [Fact]
        public void SameReferenceOrTwoNullsAreEqualAndOneNullIsNot()
        {
            foreach (Case c in Cases)
            {
                object a = c.New();
                Assert.True(c.Same(a, a) && !c.Differ(a, a), c.Name + " same");
                Assert.True(c.Same(null, null) && !c.Differ(null, null), c.Name + " nulls");
                Assert.True(!c.Same(a, null) && !c.Same(null, a) && c.Differ(a, null) && c.Differ(null, a), c.Name + " one null");
            }
        }
    }
}
