// Stand-in for Accord.MachineLearning, which the NuGet registry here does not serve:
// a small working Apriori with only the members that Program.cs calls.
using System.Collections.Generic;
using System.Linq;

namespace Accord.MachineLearning.Rules
{
    public class Apriori<T>
    {
        private readonly int threshold;
        private readonly double confidence;

        public Apriori(int threshold, double confidence)
        {
            this.threshold = threshold;
            this.confidence = confidence;
        }

        // Frequent itemsets are those held by at least `threshold` transactions; each split X -> Y
        // of a frequent itemset is a rule when support(X with Y) / support(X) reaches `confidence`.
        public AssociationRuleMatcher<T> Learn(T[][] x)
        {
            var transactions = x.Select(t => new HashSet<T>(t)).ToArray();
            int Count(IEnumerable<T> set) => transactions.Count(t => set.All(t.Contains));

            var rules = new List<AssociationRule<T>>();
            var level = transactions.SelectMany(t => t).Distinct().OrderBy(i => i)
                .Select(i => new[] { i }).Where(s => Count(s) >= threshold).ToList();
            while (level.Count > 0)
            {
                foreach (var set in level.Where(s => s.Length > 1))
                {
                    int support = Count(set);
                    for (int mask = 1; mask < (1 << set.Length) - 1; mask++)
                    {
                        var left = set.Where((_, i) => (mask >> i & 1) == 1).ToArray();
                        if ((double)support / Count(left) >= confidence)
                            rules.Add(new AssociationRule<T>(left, set.Except(left).ToArray(), support));
                    }
                }

                // Next level: join two sets that differ only in their last (sorted) item.
                level = level.SelectMany(a => level
                        .Where(b => a.Take(a.Length - 1).SequenceEqual(b.Take(b.Length - 1))
                            && Comparer<T>.Default.Compare(a[^1], b[^1]) < 0)
                        .Select(b => a.Append(b[^1]).ToArray()))
                    .Where(s => Count(s) >= threshold).ToList();
            }
            return new AssociationRuleMatcher<T>(rules.ToArray());
        }
    }

    public class AssociationRuleMatcher<T>
    {
        public AssociationRuleMatcher(AssociationRule<T>[] rules)
        {
            Rules = rules;
        }

        public AssociationRule<T>[] Rules { get; }
    }

    /// <summary>
    /// This stub keeps no confidence and exposes neither side, unlike Accord's AssociationRule,
    /// which has public X, Y, Support and Confidence properties.
    /// </summary>
    public class AssociationRule<T>
    {
        private readonly T[] x;
        private readonly T[] y;

        public AssociationRule(T[] x, T[] y, int support)
        {
            this.x = x;
            this.y = y;
            Support = support;
        }

        // Number of transactions that hold all the items of both sides.
        public int Support { get; }

        public override string ToString()
        {
            return "[" + string.Join(" ", x) + "] -> [" + string.Join(" ", y) + "]";
        }
    }
}
