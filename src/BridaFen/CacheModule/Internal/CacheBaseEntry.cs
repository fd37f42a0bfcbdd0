/*
 * Holds one cached resource with its name, weight and the trace flag copied from its cache; prints
 * as the name.
 */
namespace BridaFen.CacheModule.Internal
{
    public class CacheBaseEntry<N, R>
    {
        internal N name;
        internal R resource;
        internal int weight;

        internal bool verbose;

        public CacheBaseEntry()
        {
        }

        public override string ToString()
        {
            return name.ToString();
        }
    }
}
