// Starts the game at the scene named on the command line and plays the moves read from standard
// input, one a line, printing after each what the screen and speaker would show.
using System;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project player -- <scene> < moves.txt");
    return 2;
}
int printed = 0;
void Print()
{
    for (; printed < Player.Log.Count; printed++) Console.WriteLine(Player.Log[printed]);
}
Player.Start(args[0]);
Print();
for (string line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
    Console.WriteLine("> " + line.Trim());
    Player.Move(line);
    Print();
}
return 0;
