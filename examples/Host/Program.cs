// The host: does the engine's part. It starts the game, runs it for the seconds asked (default 60)
// in frames of 1/30 s, then prints the screen.
using System;
using System.Globalization;
using UnityEngine;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60;
new GameObject("GameMain").AddComponent<GameMain>();
EngineHost.Run(seconds, 1f / 30f);
Console.Write(EngineHost.DescribeScreen());
