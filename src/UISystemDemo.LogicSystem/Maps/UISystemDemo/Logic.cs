/*
 * Wires scripted behaviour onto two GUI objects. Each class stores its owner in its constructor
 * and subscribes to the owner's PostCreated event. That handler forwards to the class's own
 * PostCreated only while LogicSystemManager.Instance is non-null. PostCreated then finds child
 * controls of MainControl by name and attaches event handlers to them.
 */
namespace Maps_UISystemDemo_LogicSystem_LogicSystemScripts
{
	public class Placard_VideoBox : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.GameGuiObject __ownerEntity;
		public Placard_VideoBox(GameEntities.GameGuiObject ownerEntity ) : base( ownerEntity ){ __ownerEntity = ownerEntity;
			// Control lookup and handler wiring wait until the owner reports creation, not the
			// constructor.
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) PostCreated( loaded ); };
		}
		public GameEntities.GameGuiObject Owner{ get { return __ownerEntity; } }

		////CallBacks////
		public void PostCreated( bool loaded )
		{
			{
				// Both handlers below capture videoBox. Play reloads and unpauses a video that has
				// reached its end, and otherwise flips Pause.
				var videoBox = Owner.MainControl.Controls["Video"] as Engine.UISystem.EVideoBox;
				(Owner.MainControl.Controls["Play"] as Engine.UISystem.EButton).Click += delegate( Engine.UISystem.EButton sender ) { if ( videoBox.IsEndOfFile() ) { videoBox.Reload(); videoBox.Pause = false; } else { videoBox.Pause = !videoBox.Pause; } };
				(Owner.MainControl.Controls["Loop"] as Engine.UISystem.ECheckBox).CheckedChange += delegate(Engine.UISystem.ECheckBox sender){ videoBox.Loop = sender.Checked; };
			}
		}
	}

	public class Terminal_EditBox : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameEntities.GameGuiObject __ownerEntity;
		public Terminal_EditBox(GameEntities.GameGuiObject ownerEntity ) : base( ownerEntity ){ __ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded ) { if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) PostCreated( loaded ); };
		}
		public GameEntities.GameGuiObject Owner{ get { return __ownerEntity; } }

		////CallBacks////
		public void PostCreated( bool loaded )
		{
			// Every text change copies the edit box's whole text to CopyText, looking that control
			// up again each time.
			Owner.MainControl.Controls["EditBox"].TextChange += delegate(Engine.UISystem.EControl sender){ Owner.MainControl.Controls["CopyText"].Text = sender.Text; };
		}
	}
}
