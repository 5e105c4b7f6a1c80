// The start: the engine's part on the console, one command a line and one status line after each.
using System;

Host.Start();
Console.WriteLine(Host.Status());
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(Host.Command(line));
}
