// The start program, in the Unity player's place: starts the score server stand-in, builds and
// launches the main scene (named after the first argument, if any: IAP opens the IAP level's
// rows), then reads commands from standard input until it ends.
using System;
using GameServer;
using UnityEngine;

using (ScoreServer p_server = new ScoreServer())
{
	GameObject p_scene = MainScene.Build(p_server.Url);
	if (args.Length > 0)
		Application.loadedLevelName = args[0];
	MainScene.Launch(p_scene);
	string p_line;
	while ((p_line = Console.ReadLine()) != null)
		Commands.Run(p_line);
}
