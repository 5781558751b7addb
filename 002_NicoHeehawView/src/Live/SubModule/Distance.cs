/*
 * Computes the Levenshtein edit distance between two strings, the fewest single-character
 * insertions, deletions or substitutions that turn one into the other.
 */
namespace NicoHeehaw.View.Live.SubModule
{
    public static class Distance
    {
        static int Minimum(int a, int b, int c)
        {
            var ret = a;
            if (b < ret) ret = b;
            if (c < ret) ret = c;
            return ret;
        }

        public static int LD(string s, string t)
        {
            int n = s.Length;
            int m = t.Length;
            
            // An empty string is as many edits away as the other string is long; a null string
            // throws at the Length read above.
            if (n == 0) return m;
            if (m == 0) return n;

            var d = new int[n + 1, m + 1];
            // Row 0 and column 0 hold the cost of turning a prefix into the empty string, one edit
            // per character.
            for (int i = 0; i <= n; d[i, 0] = i++) ;
            for (int j = 0; j <= m; d[0, j] = j++) ;
            for (int i = 1; i <= n; ++i)
            {
                char cs = s[i - 1];
                for (int j = 1; j <= m; ++j)
                {
                    char ct = t[j - 1];
                    int cost = cs == ct ? 0 : 1;
                    // Each cell takes the cheapest of deletion, insertion or match/substitution;
                    // for LD("ab","ac") the table ends with d[2,2] = min(2, 2, 0+1) = 1.
                    d[i, j] = Minimum(d[i - 1, j] + 1, d[i, j - 1] + 1, d[i - 1, j - 1] + cost);
                }
            }
            return d[n, m];

        }
    }
}
