/*
 * Fixes the first type argument of DependencyGraph to string, with object or a chosen payload
 * second.
 */
namespace BridaFen.Collections
{
    public class DependencyGraph : DependencyGraph<string, object>
    {
        public DependencyGraph()
        {
        }
    }

    public class DependencyGraph<TPayload> : DependencyGraph<string, TPayload>
    {
        public DependencyGraph()
        {
        }
    }
}
