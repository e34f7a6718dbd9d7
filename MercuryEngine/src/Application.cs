/*
 * Asks the native host to exit the running application.
 */
namespace MercuryEngine
{
    public static class Application
    {
        public static void Exit()
        {
            InternalCalls.Application_Exit();
        }
    }
}
