// The phone: starts the app from its launcher, prints each screen, and takes typed or piped
// commands: tap N, type N TEXT, pull, back, menu, show, quit.
using System;
using SeldaNor.Phone;

using var phone = Phone.Start(Console.WriteLine);
Console.Write(phone.Show() + "> ");
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    if (words[0] == "quit")
        break;
    Console.Write(phone.Command(words) + "> ");
}
