// The start program, in the Unity player's place: starts the score server stand-in, builds and
// launches the main scene, then reads commands from standard input until it ends.
using System;
using GameServer;

using (ScoreServer p_server = new ScoreServer())
{
	MainScene.Launch(MainScene.Build(p_server.Url));
	string p_line;
	while ((p_line = Console.ReadLine()) != null)
		Commands.Run(p_line);
}
