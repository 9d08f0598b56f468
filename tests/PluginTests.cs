/*
 * Unit tests that check each of the six plug-ins on small hand-built stands: how many results come
 * back and in what order, formula values to a fixed number of decimals, and the edges, such as an
 * empty list or map, a species group a plug-in has no coefficients for, a zero diameter or height,
 * and a zero site index. The growth tests store the unit's site values before
 * SetupForPredictionUnit, while the height and mortality plug-ins are called with no setup.
 */
using System;
using System.Collections.Generic;
using AgeToBreasthHeight_CHIN;
using BarkFunctions;
using Mortality_CHIN;
using Slu.Heureka.DomainLayer.CommonForestModels;
using Slu.Heureka.DomainLayer.Forest;
using Slu.Heureka.DomainLayer.ProductionModel;
using Slu.Heureka.DomainLayer.ProductionModel.Mortality;
using TreeVolumeFunctions;
using Xunit;

namespace ChinPlugins.Tests
{
    // Each plug-in is called through the host's type for its job. Expected values are worked out
    // by hand from the formulas in the plug-ins.
    public class AgeToBreastHeightTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test gets its own
        /// plug-in.
        /// </summary>
        private readonly IAgeToBreastHeight _plugin = new AgeToBreastHeight_CHIN();

        [Fact]
        public void AssignYears_SetsEachGroupPresentAndAddsNone()
        {
            SiteData site = new SiteData();
            foreach (SpeciesGroupCode group in new[] { SpeciesGroupCode.PINSYL, SpeciesGroupCode.PICABI, SpeciesGroupCode.LARSPP, SpeciesGroupCode.OTHCON, SpeciesGroupCode.OTHBRD })
            {
                // The zeros only register the groups; FAGSYL and the other groups are left out so
                // the assertion below shows none is added.
                site.AgeToBH[group] = 0;
            }

            _plugin.AssignYears(site);

            // Comparing the whole map means a wrong year count, a missing group or an extra group
            // all fail.
            Assert.Equal(new Dictionary<SpeciesGroupCode, int>
            {
                { SpeciesGroupCode.PINSYL, 4 },
                { SpeciesGroupCode.PICABI, 5 },
                { SpeciesGroupCode.LARSPP, 3 },
                { SpeciesGroupCode.OTHCON, 2 },
                { SpeciesGroupCode.OTHBRD, 5 }
            }, site.AgeToBH);
        }

        [Fact]
        public void AssignYears_LeavesAnEmptyMapEmpty()
        {
            SiteData site = new SiteData();

            _plugin.AssignYears(site);

            // An empty map stays empty: the plug-in writes only keys it is given.
            Assert.Empty(site.AgeToBH);
        }
    }

    public class BarkThicknessTests
    {
        private readonly IBarkThickness _plugin = new BarkThickness_CHIN();

        /// <summary>
        /// Height is nonzero here because a zero height gives zero bark whatever the diameter, as
        /// the next test shows; the last argument compares to six decimals.
        /// </summary>
        [Fact]
        public void GetBarkThickness_IsLinearInDiameter()
        {
            // 0.0628 * 300
            Assert.Equal(18.84, _plugin.GetBarkThickness(new Tree { SpeciesGroup = SpeciesGroupCode.Oak_All, Diameter = 300, Height = 200 }), 6);
        }

        [Fact]
        public void GetBarkThickness_IsZeroWithoutHeightOrFactor()
        {
            Assert.Equal(0, _plugin.GetBarkThickness(new Tree { SpeciesGroup = SpeciesGroupCode.Oak_All, Diameter = 300, Height = 0 }));
            // Birch has no factor and gets zero rather than an exception, unlike the groups that
            // the volume, growth and height plug-ins have no coefficients for.
            Assert.Equal(0, _plugin.GetBarkThickness(new Tree { SpeciesGroup = SpeciesGroupCode.Birch, Diameter = 300, Height = 200 }));
        }
    }

    public class MortalityTests
    {
        private readonly MortalitySingleTreeBase _plugin = new MortalitySingleTree_CHIN();

        [Fact]
        public void CalculateMortalitySingleTree_GivesOneProbabilityPerTreeInOrder()
        {
            PredictionUnit pUnit = new PredictionUnit();
            List<ITree> trees = new List<ITree>
            {
                new Tree { SpeciesGroup = SpeciesGroupCode.Pine, Diameter = 20, Bal = 10, AgeTotal = 50 },
                new Tree { SpeciesGroup = SpeciesGroupCode.Spruce, Diameter = 15, Bal = 20, AgeTotal = 60 }
            };

            // Per the worked exponents below, e^4.09066 is about 59.78, so the pine's probability
            // is 1 / 60.78 = 0.016453; the spruce's larger exponent gives a smaller probability.
            double[] mortality = _plugin.CalculateMortalitySingleTree(pUnit, trees);

            // Pine: x = 1.471 + 1.955 ln 20 - 2.78 - 0.062 - 0.395 = 4.09066, 1 / (1 + e^x).
            // Spruce: x = 3.0611 + 2.2835 ln 15 - 1.71 - 1.06 - 0.144 = 6.33093.
            Assert.Equal(2, mortality.Length);
            Assert.Equal(0.0164530, mortality[0], 7);
            Assert.Equal(0.0017772, mortality[1], 7);
        }

        [Fact]
        public void CalculateMortalitySingleTree_EmptyListGivesNullAndUnmatchedGroupZero()
        {
            PredictionUnit pUnit = new PredictionUnit();

            // An empty list yields null rather than an empty array, and Alder, which the plug-in
            // has no equation for, gets probability zero instead of throwing.
            Assert.Null(_plugin.CalculateMortalitySingleTree(pUnit, new List<ITree>()));
            Assert.Equal(new double[] { 0 }, _plugin.CalculateMortalitySingleTree(pUnit, new List<ITree> { new Tree { SpeciesGroup = SpeciesGroupCode.Alder, Diameter = 20, Bal = 10, AgeTotal = 50 } }));
        }
    }

    public class TreeGrowthTests
    {
        /// <summary>
        /// The site index and UserDefined7 are stored on the unit before SetupForPredictionUnit is
        /// called.
        /// </summary>
        private static ITreeGrowth SetUp(double siteIndex, double? spruceSiteIndex = null)
        {
            PredictionUnit pUnit = new PredictionUnit();
            pUnit.SiteData.SiteIndex = siteIndex;
            pUnit.TreatmentUnit.StandObjectData.UserDefined7 = spruceSiteIndex;
            TreeGrowth_CHIN.TreeGrowth_CHIN plugin = new TreeGrowth_CHIN.TreeGrowth_CHIN();
            plugin.SetupForPredictionUnit(pUnit);
            return plugin;
        }

        /// <summary>
        /// Age and height stay at zero; the worked exponents below use only the diameter 20, Bal 10
        /// and the site index.
        /// </summary>
        private static Tree Tree(SpeciesGroupCode species)
        {
            return new Tree { SpeciesGroup = species, Diameter = 20, Bal = 10 };
        }

        [Fact]
        public void GetTreeGrowth_UsesTheSiteIndexOfTheUnit()
        {
            // ln G = -2.412 + 0.519 ln 20 - 0.704 - 0.065 + 1.193 ln 24 = 2.16520
            Assert.Equal(8.7164, SetUp(24).GetTreeGrowth(Tree(SpeciesGroupCode.Spruce)), 4);
        }

        [Fact]
        public void GetTreeGrowth_UserDefined7OverridesTheSiteIndexForSpruceOnly()
        {
            // UserDefined7 = 30 replaces the unit's site index of 24 for spruce while pine keeps
            // 24; the 1.55478 in the spruce sum is 0.519 ln 20.
            ITreeGrowth plugin = SetUp(24, 30);

            // Spruce on 30: ln G = -2.412 + 1.55478 - 0.704 - 0.065 + 1.193 ln 30 = 2.43141.
            // Pine on 24: ln G = -2.313 + 0.459 ln 20 - 0.612 - 0.068 + 1.071 ln 24 = 1.78574.
            Assert.Equal(11.3749, plugin.GetTreeGrowth(Tree(SpeciesGroupCode.Spruce)), 4);
            Assert.Equal(5.9640, plugin.GetTreeGrowth(Tree(SpeciesGroupCode.Pine)), 4);
        }

        [Fact]
        public void GetTreeGrowth_ThrowsWithoutSiteIndexOrEquation()
        {
            // xUnit's Throws matches the exact type, so the plug-in must throw a plain Exception:
            // here for a site index of zero and for Contorta, which has no growth equation.
            Assert.Throws<Exception>(() => SetUp(0).GetTreeGrowth(Tree(SpeciesGroupCode.Spruce)));
            Assert.Throws<Exception>(() => SetUp(24).GetTreeGrowth(Tree(SpeciesGroupCode.Contorta)));
        }
    }

    public class TreeHeightTests
    {
        /// <summary>
        /// Built with heights taken from age and a site index adjustment factor of 1.
        /// </summary>
        private readonly TreeHeightBase _plugin = new TreeHeight_CHIN.TreeHeight_CHIN(new ProductionModelControlTable { InitialHeightSource = InitialSource.FromAge, SiteIndexAdjustmentFactor = 1 });

        /// <summary>
        /// The trees keep the order given, which the height assertions rely on.
        /// </summary>
        private static PredictionUnit Unit(params Tree[] trees)
        {
            PredictionUnit pUnit = new PredictionUnit();
            pUnit.Trees.AddRange(trees);
            return pUnit;
        }

        [Fact]
        public void GetTreeHeights_GivesOneHeightPerTreeInOrder()
        {
            PredictionUnit pUnit = Unit(
                new Tree { SpeciesGroup = SpeciesGroupCode.Birch, Diameter = 20, AgeTotal = 50 },
                new Tree { SpeciesGroup = SpeciesGroupCode.Alder, Diameter = 15, AgeTotal = 40 });

            // Birch: 10 * 9.564 * (1 - e^-1.22)^0.899 * 50^0.141 = 10 * 9.564 * 0.730120 * 1.736020.
            // Alder: 10 * 9.953 * (1 - e^-0.825)^0.7 * 40^0.129 = 10 * 9.953 * 0.667864 * 1.609406.
            Assert.Equal(new[] { 121.224, 106.981 }, Array.ConvertAll(_plugin.GetTreeHeights(pUnit), h => Math.Round(h, 3)));
        }

        [Fact]
        public void GetTreeHeights_ZeroDiameterGivesZeroAndAGroupWithoutCurveThrows()
        {
            // Zero diameter gives height zero even for PiceaAbies, which has no curve, while
            // diameter 20 for the same group throws, so the zero case is settled before any curve
            // is needed.
            Assert.Equal(new double[] { 0 }, _plugin.GetTreeHeights(Unit(new Tree { SpeciesGroup = SpeciesGroupCode.PiceaAbies, Diameter = 0, AgeTotal = 50 })));
            Assert.Throws<Exception>(() => _plugin.GetTreeHeights(Unit(new Tree { SpeciesGroup = SpeciesGroupCode.PiceaAbies, Diameter = 20, AgeTotal = 50 })));
        }
    }

    public class TreeVolumeTests
    {
        private readonly TreeVolumeBase _plugin = new TreeVolume_CHIN();

        /// <summary>
        /// Height 150 enters the formula as 15, so heights are divided by ten; the result is
        /// checked to four decimals.
        /// </summary>
        [Fact]
        public void GetTreeVolume_IsAPowerFunctionOfDiameterAndHeight()
        {
            // 1000 * 0.0000720519 * 20^1.820033 * 15^0.815551
            Assert.Equal(153.0118, _plugin.GetTreeVolume(new Tree { SpeciesGroup = SpeciesGroupCode.PinSyl, Diameter = 20, Height = 150 }), 4);
        }

        [Fact]
        public void GetVolumeUnderBark_ReadsEachTreeAtThePeriodInOrder()
        {
            PredictionUnit pUnit = new PredictionUnit();
            // Period 1 picks the second element of each array, so the period 0 values 20, 150 and
            // 1 are never read; height 160 enters as 16.
            pUnit.Trees.Add(new Tree { SpeciesGroup = SpeciesGroupCode.PinSyl, DiameterArray = new float[] { 20, 22 }, HeightArray = new double[] { 150, 160 }, BarkThicknessArray = new double[] { 1, 2 } });
            pUnit.Trees.Add(new Tree { SpeciesGroup = SpeciesGroupCode.PicAbi, DiameterArray = new float[] { 28, 30 }, HeightArray = new double[] { 190, 200 }, BarkThicknessArray = new double[] { 1, 2 } });

            // The result holds one volume per tree in the unit's order, rounded to four decimals
            // below.
            double[] volumes = _plugin.GetVolumeUnderBark(pUnit, 1);

            // The bark comes off the diameter: PinSyl 22 - 2, PicAbi 30 - 2.
            // PinSyl: 1000 * 0.0000720519 * 20^1.820033 * 16^0.815551.
            // PicAbi: 1000 * 0.0000919722 * 28^1.863978 * 20^0.831568.
            Assert.Equal(new[] { 161.2812, 553.3777 }, Array.ConvertAll(volumes, v => Math.Round(v, 4)));
        }

        [Fact]
        public void GetTreeVolume_ThrowsForAGroupWithoutFunction()
        {
            // Birch has no volume function, and as with the other throwing cases the type must be
            // exactly Exception.
            Assert.Throws<Exception>(() => _plugin.GetTreeVolume(new Tree { SpeciesGroup = SpeciesGroupCode.Birch, Diameter = 20, Height = 150 }));
        }
    }
}
