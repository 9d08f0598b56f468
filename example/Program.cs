/*
 * Runs the six plug-ins over one stand read from a CSV file and prints their results to the
 * console. ReadStand turns each data row into a tree with one period of values and registers its
 * species group in the site's years-to-breast-height map. Main then sets up the plug-ins that have
 * a setup step on that finished unit and calls each job. PrintPerTree calls a per-tree job tree by
 * tree and PrintForUnit calls a whole-unit job once; both print through PrintTreeLine, so every
 * line names the tree by its place and species group, and a job that throws is reported by its
 * message instead of ending the run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using AgeToBreasthHeight_CHIN;
using BarkFunctions;
using Mortality_CHIN;
using Slu.Heureka.DomainLayer.CommonForestModels;
using Slu.Heureka.DomainLayer.Forest;
using Slu.Heureka.DomainLayer.PluginHandling;
using Slu.Heureka.DomainLayer.ProductionModel;
using Slu.Heureka.DomainLayer.ProductionModel.Mortality;
using TreeVolumeFunctions;

namespace Example
{
    /// <summary>
    /// Does the host's part: reads a stand, builds one prediction unit from it and runs each
    /// plug-in's job on it.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: the stand's CSV file (species,diameter,height,age,bal) and the site index.
        /// </summary>
        public static void Main(string[] args)
        {
            // Both arguments are required, since a missing one throws before anything prints; the
            // site index is parsed with the invariant culture, so it takes a decimal point, e.g.
            // "24.5".
            PredictionUnit pUnit = ReadStand(args[0], double.Parse(args[1], CultureInfo.InvariantCulture));

            AgeToBreastHeight_CHIN ageToBreastHeight = new AgeToBreastHeight_CHIN();
            BarkThickness_CHIN bark = new BarkThickness_CHIN();
            TreeGrowth_CHIN.TreeGrowth_CHIN growth = new TreeGrowth_CHIN.TreeGrowth_CHIN();
            MortalitySingleTreeBase mortality = new MortalitySingleTree_CHIN();
            TreeHeightBase height = new TreeHeight_CHIN.TreeHeight_CHIN(new ProductionModelControlTable { InitialHeightSource = InitialSource.FromAge, SiteIndexAdjustmentFactor = 1 });
            TreeVolumeBase volume = new TreeVolume_CHIN();
            // Setup comes after ReadStand so each plug-in sees the finished unit with its trees
            // and site index; the volume plug-in is set up through TreeVolumeBase's own
            // SetupForPredictionUnit, and height and mortality have no setup step because
            // GetTreeHeights gathers its common data itself.
            foreach (IPlugin plugin in new IPlugin[] { ageToBreastHeight, bark, growth })
            {
                plugin.SetupForPredictionUnit(pUnit);
            }
            volume.SetupForPredictionUnit(pUnit);

            // AssignYears fills only groups already present in AgeToBH, which is why ReadStand
            // registers each tree's group; the map is printed directly because its result is per
            // group, not per tree.
            ageToBreastHeight.AssignYears(pUnit.SiteData);
            Console.WriteLine(ageToBreastHeight.Name);
            foreach (var years in pUnit.SiteData.AgeToBH)
            {
                Console.WriteLine($"  {years.Key}: {years.Value} years");
            }
            PrintPerTree(bark.Name, pUnit, bark.GetBarkThickness);
            PrintPerTree(growth.Name, pUnit, growth.GetTreeGrowth);
            PrintPerTree(volume.Name, pUnit, volume.GetTreeVolume);
            PrintForUnit(height.Name, pUnit, () => height.GetTreeHeights(pUnit));
            // The trees are copied into a new list of ITree because a List<Tree> cannot be passed
            // where an IList<ITree> is expected.
            PrintForUnit(mortality.Name, pUnit, () => mortality.CalculateMortalitySingleTree(pUnit, pUnit.Trees.ToList<ITree>()));
            // Period 0 is the only period ReadStand fills.
            PrintForUnit(volume.Name + " under bark, period 0", pUnit, () => volume.GetVolumeUnderBark(pUnit, 0));
        }

        private static PredictionUnit ReadStand(string path, double siteIndex)
        {
            PredictionUnit pUnit = new PredictionUnit();
            pUnit.SiteData.SiteIndex = siteIndex;
            // Skip(1) drops the header row, so the first data row must be on the second line.
            foreach (string line in File.ReadLines(path).Skip(1))
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }
                // A row needs five comma-separated fields with the species spelled as a
                // SpeciesGroupCode member, e.g. "PINSYL,20,150,50,10" gives a PINSYL tree of
                // diameter 20, height 150, age 50 and Bal 10.
                string[] fields = line.Split(',');
                Tree tree = new Tree
                {
                    SpeciesGroup = Enum.Parse<SpeciesGroupCode>(fields[0]),
                    Diameter = float.Parse(fields[1], CultureInfo.InvariantCulture),
                    Height = double.Parse(fields[2], CultureInfo.InvariantCulture),
                    AgeTotal = double.Parse(fields[3], CultureInfo.InvariantCulture),
                    Bal = double.Parse(fields[4], CultureInfo.InvariantCulture)
                };
                // Each array holds period 0 only; BarkThickness is not read from the CSV, so the
                // bark array holds its default zero.
                tree.DiameterArray = new[] { tree.Diameter };
                tree.HeightArray = new[] { tree.Height };
                tree.BarkThicknessArray = new[] { tree.BarkThickness };
                pUnit.Trees.Add(tree);
                // Zero only registers the group for AssignYears; a repeated group writes the same
                // key again.
                pUnit.SiteData.AgeToBH[tree.SpeciesGroup] = 0;
            }
            return pUnit;
        }

        /// <summary>
        /// Prints a per-tree job's result for each tree, or its message where it throws.
        /// </summary>
        private static void PrintPerTree(string name, PredictionUnit pUnit, Func<ITree, double> job)
        {
            Console.WriteLine(name);
            for (int i = 0; i < pUnit.Trees.Count; i++)
            {
                string result;
                try
                {
                    // G6 with the invariant culture keeps at most six significant digits with a
                    // decimal point, e.g. 153.0118 prints as 153.012.
                    result = job(pUnit.Trees[i]).ToString("G6", CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    // The catch sits inside the loop, so a tree the plug-in cannot handle prints
                    // its message and the next tree still runs.
                    result = e.Message;
                }
                PrintTreeLine(pUnit, i, result);
            }
        }

        /// <summary>
        /// Prints a job's results for the whole unit, one a tree, or its message where it throws.
        /// </summary>
        private static void PrintForUnit(string name, PredictionUnit pUnit, Func<double[]> job)
        {
            Console.WriteLine(name);
            double[] results;
            try
            {
                results = job();
            }
            catch (Exception e)
            {
                // A unit-wide job fails as a whole, so it prints one message instead of per-tree
                // lines.
                Console.WriteLine("  " + e.Message);
                return;
            }
            // Results are matched to trees by index, relying on each job returning one value per
            // tree in the unit's order.
            for (int i = 0; i < results.Length; i++)
            {
                PrintTreeLine(pUnit, i, results[i].ToString("G6", CultureInfo.InvariantCulture));
            }
        }

        private static void PrintTreeLine(PredictionUnit pUnit, int i, string result)
        {
            // i + 1 numbers the trees from 1 in file order.
            Console.WriteLine($"  tree {i + 1} ({pUnit.Trees[i].SpeciesGroup}): {result}");
        }
    }
}
