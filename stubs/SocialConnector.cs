// Stand-in for the SocialConnector plug-in: there is no phone share sheet here. Share prints what the sheet would
// get, and keeps it.
using System;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static (string text, string url, string imagePath) shared;

        public static void Share(string text, string url, string textureUrl)
        {
            shared = (text, url, textureUrl);
            Console.WriteLine($"share: {text} {url} {textureUrl}");
        }
    }
}
