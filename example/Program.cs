// Starts the game: builds the scene, then for each typed line `[frames] [keys held]` runs those
// frames and prints what the screen shows.
using System;
using UnityEngine;

GameScene scene = GameScene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        scene.Run(line);
        Console.WriteLine(scene.Describe());
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException)
    {
        Console.WriteLine("Type a number of frames and the keys held, e.g. `30 RightArrow`; keys: " + string.Join(" ", Enum.GetNames<KeyCode>()));
    }
}
