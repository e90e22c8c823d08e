/*
 * Holds an InitResources method whose empty body has no effect when called.
 */
namespace Act
{
    public class InitResource
    {
        public void InitResources()
        {
        }
    }
}
