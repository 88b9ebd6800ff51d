using System;
using UnityEngine;

// The engine's part: loads scene 0, then plays typed commands until the input ends.
Scenes.Register();
Application.LoadLevel(0);
string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Run(line, Console.Out);
}
