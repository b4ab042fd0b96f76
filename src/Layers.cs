/*
 * Gives layer masks as single bits that match the layer numbers, so Floor is 1<<20 for layer 20.
 * GetAllExcept inverts a mask, such as Walls | Doors, to select every other layer.
 */
using UnityEngine;

public class Layers {
	public const int Default = 1;
	public const int TransparentFX = 2;
	public const int IgnoreRaycast = 4;
	public const int Floor = 1<<20;
	public const int Walls = 1<<21;
	public const int Props = 1<<22;
	public const int Doors = 1<<23;
	public const int Plates = 1<<24;
	public const int Obstacle = 1<<25;

	public const int FloorNum = 20;
	public const int WallsNum = 21;
	public const int PropsNum = 22;
	public const int DoorsNum = 23;
	public const int PlatesNum = 24;
	public const int ObstacleNum = 25;

	public static int GetAllExcept(int layer){
		return ~layer;
	}
}
