using System;

// Plays the game as Unity would: the first scene of the build list, or the one named, then one
// typed command a line until "quit" or the end of input.
Host host = new Host(Console.Out);
host.Start(args.Length > 0 ? args[0] : "StartScene");
string line;
while ((line = Console.ReadLine()) != null && host.Run(line))
{
}
