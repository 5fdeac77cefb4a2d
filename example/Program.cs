// The start: loads the scene with PLAYERS players (1 to 4, default 4), runs its first frame, then
// carries out one command a line from standard input, printing the state after each.
using System;

int players = 4;
if (args.Length > 0 && !(int.TryParse(args[0], out players) && players >= 1 && players <= 4))
{
    Console.Error.WriteLine("usage: dotnet run --project example -- [PLAYERS, 1 to 4]");
    return 2;
}
DartScene scene = new DartScene(players);
Console.Write(scene.State());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (scene.Run(line))
        Console.Write(scene.State());
    else
        Console.WriteLine("unknown command: " + line);
}
return 0;
