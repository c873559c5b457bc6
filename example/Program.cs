// dotnet run --project example -- LEVEL CAR MODE, then one command a line on standard input (see GameScene.Run).
using System;

if (args.Length < 3 || !int.TryParse(args[0], out var level) || !int.TryParse(args[1], out var car) || !int.TryParse(args[2], out var mode) || car < 0 || car > 7)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- LEVEL CAR MODE   (CAR 0-7; MODE 0 parking, 1 race)");
    return 2;
}
var scene = GameScene.Load(level, car, mode);
Console.WriteLine(scene.State());
for (string line; (line = Console.ReadLine()) != null;)
{
    scene.Run(line);
    Console.WriteLine(scene.State());
}
return 0;
