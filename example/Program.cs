// The start: lays out a scene as the host would, runs a minute of game time, and prints what the UI shows.
using System;
using System.Linq;
using UnityEngine;

Game.Scene();
Game.Place(Game.Archer, 4.4f, 2.2f);
Game.Place(Game.Batcave, -2f, -1f);
Game.Place(Game.Robber, 4.4f, 0.2f);
Game.Place(Game.Tile, 1f, -1.5f);
Game.Place(Game.Wall, 1f, -1.5f);
Game.Place(Game.Tombstone, -3f, -3.5f);
// After 20 s, a bone is thrown from the player's spot, to the right and slightly down.
Game.Run(20f);
Game.Place(Game.Bone, -3f, 3f).GetComponent<Rigidbody2D>().velocity = new Vector3(1f, -0.2f, 0f);
Game.Run(40f);
Console.WriteLine(Game.ScoreText.text);
Console.WriteLine(Game.IntruderText.text);
Console.WriteLine(Game.GameOverText.text);
// This lists every live object, including clones and the sight points.
Console.WriteLine("In the scene: " + string.Join(", ", PlayerLoop.objects.Select(obj => obj.name)));
