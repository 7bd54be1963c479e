/*
 * Drives the main control terminal, whose GUI toggles the moving test sound, sets its pitch, and
 * toggles visibility of every map child tagged "StaticSound". PostCreated restores the serialized
 * settings into the controls and subscribes handlers that write control changes back to the
 * fields. It also shows the sound driver name and applies static visibility. Each Tick reads the
 * fields and applies them to the entity named "StaticSoundTest_Moving" and, when flagged, to the
 * static sound objects. The GUI handlers only set fields, so visible changes take effect on the
 * next tick.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.SoundSystem;
using GameEntities;

namespace Maps_SoundDemo_LogicSystem_LogicSystemScripts
{
	public class Terminal_Main : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameGuiObject __ownerEntity;

		[Entity.FieldSerialize]
		public bool movingSoundVisible;
		[Entity.FieldSerialize]
		public bool staticSoundsVisible;
		[Entity.FieldSerialize]
		public float movingSoundPitch;

		/// <summary>
		/// Set when static visibility must be reapplied. It is not serialized, so PostCreated
		/// raises it again and Tick clears it after applying.
		/// </summary>
		public bool needUpdateStaticSounds;

		public Terminal_Main( GameGuiObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Tick();
			};
		}

		public GameGuiObject Owner { get { return __ownerEntity; } }

		public void PostCreated( bool loaded )
		{
			//init Moving sound
			if( movingSoundPitch == 0 )
				movingSoundPitch = 1;

			// Makes the first Tick apply static visibility and offset playback times.
			needUpdateStaticSounds = true;

			//gui
			( (ECheckBox)Owner.MainControl.Controls[ "MovingSound" ] ).Checked = movingSoundVisible;
			( (EScrollBar)Owner.MainControl.Controls[ "MovingSoundPitch" ] ).Value = movingSoundPitch;
			( (ECheckBox)Owner.MainControl.Controls[ "StaticSounds" ] ).Checked = staticSoundsVisible;

			//events subscribe
			( (ECheckBox)Owner.MainControl.Controls[ "MovingSound" ] ).CheckedChange +=
				delegate( ECheckBox sender )
				{
					movingSoundVisible = sender.Checked;
				};
			( (EScrollBar)Owner.MainControl.Controls[ "MovingSoundPitch" ] ).ValueChange +=
				delegate( EScrollBar sender )
				{
					movingSoundPitch = sender.Value;
				};

			( (ECheckBox)Owner.MainControl.Controls[ "StaticSounds" ] ).CheckedChange +=
				delegate( ECheckBox sender )
				{
					staticSoundsVisible = sender.Checked;
					needUpdateStaticSounds = true;
				};

			//driver state
			string driverText = "Active Sound Library:\n" + SoundWorld.Instance.DriverName;
			Owner.MainControl.Controls[ "Driver" ].Text = driverText;

			//update StaticSound_ objects visible
			foreach( Engine.EntitySystem.Entity child in Map.Instance.Children )
			{
				// Only children whose TextUserData is exactly "StaticSound" are affected; the cast
				// assumes each of them is a MapObject.
				if( child.TextUserData == "StaticSound" )
				{
					MapObject mapObject = (MapObject)child;
					mapObject.Visible = staticSoundsVisible;
				}
			}

		}

		public void Tick()
		{
			// The cast assumes an entity with this name exists and is a MapObject; the same entity
			// is looked up again below.
			MapObject movingMesh = (MapObject)Entities.Instance.GetByName( "StaticSoundTest_Moving" );

			//update sound pitch
			foreach( MapObjectAttachedObject attachedObject in movingMesh.AttachedObjects )
			{
				MapObjectAttachedSound mapObjectAttachedSound = attachedObject as MapObjectAttachedSound;
				if( mapObjectAttachedSound != null )
					mapObjectAttachedSound.Pitch = movingSoundPitch;
			}

			//update moving sound visible and static sounds visible
			{
				MapObject obj = (MapObject)Entities.Instance.GetByName( "StaticSoundTest_Moving" );
				// Set on every tick from the field, so the checkbox handler never touches the
				// object directly.
				obj.Visible = movingSoundVisible;

				if( needUpdateStaticSounds )
				{
					//update visible of StaticSound_ objects
					foreach( Engine.EntitySystem.Entity child in Map.Instance.Children )
					{
						if( child.TextUserData == "StaticSound" )
						{
							MapObject mapObject = (MapObject)child;
							mapObject.Visible = staticSoundsVisible;
							if( mapObject.Visible )
							{
								//update time
								foreach( MapObjectAttachedObject attachedObject in mapObject.AttachedObjects )
								{
									MapObjectAttachedSound sound = attachedObject as MapObjectAttachedSound;
									if( sound != null )
									{
										// Only for objects just made visible: each existing
										// channel jumps to a random time between 0 and 0.1, which
										// offsets the static sounds' start points from one
										// another.
										if( sound.Channel != null )
											sound.Channel.Time = World.Instance.Random.NextFloat() * .1f;
									}
								}
							}
						}
					}

					// Cleared so the scan and time offsets run once per change rather than every
					// tick.
					needUpdateStaticSounds = false;
				}
			}

		}
	}
}
