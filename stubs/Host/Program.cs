// Stand-in for the Xamarin.Forms Android/iOS platform and the phone: a console program that
// plays the platform and the device, starts the app and shows its visible page as text. It reads
// one command a line: type <automationId> <text>, tap <text>, toggle, date <yyyy-mm-dd>,
// time <hh:mm>, tab <title>, back, show, quit. The first argument "iOS" starts the iOS shell.
using System;

namespace BrabeTra.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var platform = args.Length > 0 && args[0] == "iOS" ? "iOS" : "Android";
            try
            {
                var phone = Phone.Start(platform);
                Console.WriteLine(phone.Screen());
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    Console.WriteLine("> " + line);
                    if (line == "quit")
                    {
                        phone.Quit();
                        return 0;
                    }

                    Console.WriteLine(phone.Execute(line) ?? phone.Screen());
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The app crashed: " + e);
                return 1;
            }
        }
    }
}
