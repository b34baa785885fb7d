// Stand-in for an Eto renderer (no Eto platform package is served here): a plain Eto.Platform whose
// handlers keep what the program sets on its widgets and give it back, with a run loop on the UI
// thread, modal dialogs as nested loops, and message boxes and file dialogs answered from a script.
// Nothing is drawn.
using System;
using System.Linq;

namespace Eto.Headless
{
    public class HeadlessPlatform : Platform
    {
        public HeadlessPlatform()
        {
            // Every handler interface of Eto gets the generic handler.
            foreach (var type in typeof(Platform).Assembly.GetTypes().Where(t => t.IsInterface && t.IsNested && !t.ContainsGenericParameters && t.Name.EndsWith("Handler", StringComparison.Ordinal)))
            {
                var handlerType = type;
                Add(handlerType, () => HandlerProxy.Create(handlerType));
            }
        }

        public override string ID => "Headless";

        public override bool IsDesktop => true;
    }
}
