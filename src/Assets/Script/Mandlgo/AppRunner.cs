/*
 * A Runner subclass with only an empty constructor, so all of its behaviour comes from Runner.
 */
using UnityEngine;

public class AppRunner : Runner
{

	public AppRunner ()
	{
	}
}
