using System;

// Reads one command a line, prints what changed; end of input quits.
var game = new Game();
Print(game.Start());
string line;
while (!game.Over && (line = Console.ReadLine()) != null)
    Print(game.Run(line));
if (!game.Over)
    Print(game.Run("quit"));

static void Print(string[] lines)
{
    foreach (string l in lines)
        Console.WriteLine(l);
}
