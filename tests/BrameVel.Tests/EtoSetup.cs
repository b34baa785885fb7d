using Eto.Forms;
using Eto.Headless;

namespace BrameVel.Tests
{
    /// <summary>
    /// Makes the Eto application on the stand-in platform once, for tests that drive the program's
    /// own views from the test thread: invoked work runs at once, posted work on RunPending.
    /// </summary>
    public static class EtoSetup
    {
        static readonly object sync = new object();

        public static void Init()
        {
            lock (sync)
            {
                if (Application.Instance == null)
                    new Application(new HeadlessPlatform());
                HeadlessLoop.Inline = true;
            }
        }
    }
}
