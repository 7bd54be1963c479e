/*
 * Rewrites a GUI placard on every tick of its owner. It shows the number of sounds the sound world
 * holds, then one line per sound. The constructor hooks the owner's Tick event, and Tick replaces
 * the text of the "Title" and "Data" controls of the owner's main control.
 */
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.SoundSystem;
using GameEntities;

namespace Maps_SoundDemo_LogicSystem_LogicSystemScripts
{
	public class Placard_LoadedSounds : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameGuiObject __ownerEntity;

		public Placard_LoadedSounds( GameGuiObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			// Tick runs only while a LogicSystemManager instance exists.
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Tick();
			};
		}

		public GameGuiObject Owner { get { return __ownerEntity; } }

		public void Tick()
		{
			Owner.MainControl.Controls[ "Title" ].Text = "Loaded Sounds";

			//data
			string text = "";
			text += "Count: " + SoundWorld.Instance.Sounds.Count + "\n";
			text += "\n";

			foreach( Sound sound in SoundWorld.Instance.Sounds )
				text += sound.ToString() + "\n";

			//set content
			Owner.MainControl.Controls[ "Data" ].Text = text;
		}

	}
}
