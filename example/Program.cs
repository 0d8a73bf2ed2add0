using System;
using UnityEngine;

// The example host: starts the game at scene MainMenu and plays it from typed lines, one a line,
// until `quit` or the end of input, which closes the game as a player does.
Host.Start();
string line;
while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
{
    try
    {
        Host.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
}
if (!PlayerLoop.quit) Application.Quit();
