/*
 * Looks up localized strings by key in the Altetro.Messages resources embedded in this assembly.
 */
using System.Resources;

namespace Altetro
{
    public class Base
    {
        static ResourceManager messages = new ResourceManager("Altetro.Messages", typeof(Base).Assembly);

        public static string GetMessage(string key)
        {
            return messages.GetString(key);
        }
    }
}
