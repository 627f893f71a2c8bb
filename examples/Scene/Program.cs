// The start: loads the game scene, holds the joystick forward for three seconds and prints what
// the HUD shows.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		GameScene.load();
		mainCharacterCtrl p = GameScene.player;
		Vector3 start = p.transform.position;
		GameScene.stick.VerticalAxis.Value = 1;
		Engine.Run(3);
		GameScene.stick.VerticalAxis.Value = 0;
		Engine.Frame();
		Console.WriteLine($"{p.level.text} | {p.exp.text} | {p.hpGracza.text}");
		Console.WriteLine($"inventory {p.invetory[0].text} {p.invetory[1].text} {p.invetory[3].text} {p.invetory[4].text} | ammo {p.RifleShooting.ammoCountTxt.text}");
		Console.WriteLine($"traffic {TrafficLaneManager.Instance.TotalAIVehicles} vehicles | player {start} -> {p.transform.position}");
	}
}
