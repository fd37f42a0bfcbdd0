/*
 * Drives one battle portrait button: it holds a BattleCharacter, shows its attack, defense, wisdom
 * and skill name, and turns presses into select, deselect or skill-select requests. OnPress
 * records the start and end of a press, using the mouse on non-mobile platforms or the first touch
 * on Android and iPhone, and TriggerSwipe treats an upward drag of at least yThreshold as a skill
 * select. OnClick checks the isSwipe flag left by the last swipe check, and otherwise toggles
 * selection in turn mode. SetBattleCharacter subscribes to the character's PropertyChanged event
 * so that HP, cooldown and buff changes reach the commander display and the stat labels. The
 * select and deselect callbacks run before the Selected state changes.
 */
using UnityEngine;
using System.ComponentModel;
using BridaFen.Supernova.Client;

namespace BattleScene
{
	public class BattleSelectorButton : MonoBehaviour
	{
		public GameObject button;
		/// <summary>
		/// Show(false) shifts the button by this amount, down for the player team and up for the
		/// other team.
		/// </summary>
		private Vector3 buttonMoveOffset = new Vector3(0, 330, 0);

		public Const.Team team;

		public UIButton uiButton;

		public BattleCommander commander;
		
		public UILabel attackLabel;
		public UILabel defenseLabel;
		public UILabel wisdomLabel;
		public UILabel skillNameLabel;
		
		private BattleCharacter battleCharacter;
		
		/// <summary>
		/// Captured in Awake from the button's starting position; Reset and Show(true) put the
		/// button back here.
		/// </summary>
		private Vector3 origPosition = new Vector3(0, 0, 0);
		
		public bool Selected { get; private set; }

		private bool isSwipe = false;
		private Vector2 firstPressPos;
		private Vector2 secondPressPos;

		/// <summary>
		/// Minimum upward drag, in screen pixels, for TriggerSwipe to count a swipe: a drag of 40
		/// is ignored, while a drag of 60 selects with the skill.
		/// </summary>
		private float yThreshold = 50.0f;
		
		#region Action callbacks
		/// <summary>
		/// Receives this button and whether the selection came from a swipe (true) or a click
		/// (false).
		/// </summary>
		private System.Action<BattleSelectorButton, bool> selectAction;
		
		private System.Action<BattleSelectorButton> onDeselectClick;
		#endregion
		
		void Awake()
		{
			origPosition = button.transform.localPosition;

		}
		
		#region Action callback setters
		public void SetSelectAction(System.Action<BattleSelectorButton, bool> onSelect)
		{
			this.selectAction = onSelect;
		}
		
		public void SetOnDeselectClickAction(System.Action<BattleSelectorButton> onDeselect)
		{
			this.onDeselectClick = onDeselect;
		}
		#endregion
		
		void OnPress()
		{
			// Mouse path for every platform other than Android and iPhone; a position is stored
			// only when the button-down or button-up happens in the same frame as this call.
			if( Application.platform != RuntimePlatform.Android 
			   && Application.platform != RuntimePlatform.IPhonePlayer )
			{
				if(Input.GetMouseButtonDown(0))

				{
					firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				}
				if(Input.GetMouseButtonUp(0))
				{
					secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					
					// Only the y component is used later; z is left at zero.
					Vector3 swipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
					
					TriggerSwipe( swipe );
					
				}
			}
			else
			{			
				// Only the first touch is read; any other fingers are ignored.
				if(Input.touches.Length > 0)
				{
					Debug.Log("Swipe Debugger OnPress Input.touches.Length " + Input.touches.Length.ToString() );
					
					Touch t = Input.GetTouch(0);
					
					Debug.Log("Swipe Debugger t.phase " + t.phase.ToString() );
					
					if(t.phase == TouchPhase.Began)
					{
						firstPressPos = new Vector2(t.position.x, t.position.y);
					}
					if(t.phase == TouchPhase.Ended)
					{
						secondPressPos = new Vector2(t.position.x, t.position.y);
						
						Vector3 swipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
						
						TriggerSwipe( swipe );
						
					}
					
				}
			}
		}

		void OnClick()
		{
			// isSwipe is changed only by TriggerSwipe, so after a swipe every click is ignored
			// until a later press ends with a short drag.
			if( isSwipe 
			   || !Singleton<TutorialController>.Instance.IsClickEnabled )
			{
				
				Debug.Log("Swipe action. Aborting OnClick");
				
				return;
			}
			
			// Outside turn mode, a click on a selected button goes to OnSelectClick, which does
			// nothing because Selected is already true.
			if(Selected && BattleManager.battleMode == BattleMode.Turn)
			{
				OnDeselectClick();
			}
			else
			{
				OnSelectClick(false);
			}
		}

		//called when we are finished deselecting
		public void Reset()
		{
			this.button.transform.localPosition = origPosition;
			this.Selected = false;
		}
		
		public void SetBattleCharacter(BattleCharacter character)
		{
			// A null character disables the button and keeps the previous character and its
			// subscription.
			if(character == null)
			{
				uiButton.isEnabled = false;
				return;
			}
			
			// Opponent buttons are never clickable, and a dead character disables the button on
			// either team.
			if (team == Const.Team.Player)
			{
				uiButton.isEnabled = true;
			}
			else
			{
				uiButton.isEnabled = false;
			}
			
			if(character.IsDead())
			{
				commander.SetPortraitGrayLevel(1);
				uiButton.isEnabled = false;
				commander.HideSkillReady();
			}
			
			this.battleCharacter = character;
			// Removing the handler before adding it means repeated calls with the same character
			// subscribe only once.
			this.battleCharacter.PropertyChanged -= BattleCharacterChanged;
			this.battleCharacter.PropertyChanged += BattleCharacterChanged;
			
			commander.UpdateUI(character, true);
			UpdateStats();
		}

		public BattleCharacter GetBattleCharacter()
		{
			return this.battleCharacter;
		}
		
		public void SetActive(bool flag)
		{
			button.SetActive(flag);
		}
				
		private void OnSelectClick(bool useSkill)
		{
			// The callback runs before SelectCharacter sets Selected, so it still sees the button
			// as unselected.
			if(!Selected)
			{
				if(selectAction != null)
				{
					selectAction(this, useSkill);
				}
				
				SelectCharacter(useSkill);
			}
		}
		
		private void OnDeselectClick()
		{
			// The callback needs a current selection, but DeselectCharacter runs in every case.
			if(Selected && button != null && onDeselectClick != null)
			{
				onDeselectClick(this);
			}
			
			DeselectCharacter();
		}

		public void SelectCharacter(bool useSkill)
		{
			if(!Selected && button != null)
			{
				this.Selected = true;
			}
		}
		
		public void DeselectCharacter()
		{
			if(Selected)
			{
				Reset();
			}
		}

		public void Show(bool flag)
		{
			// Hiding is relative, so two Show(false) calls move the button twice; Show(true)
			// always returns it to the absolute origin.
			if(!flag)
			{
				if(team == Const.Team.Player)
					button.transform.localPosition -= buttonMoveOffset;
				else
					button.transform.localPosition += buttonMoveOffset;
			}
			else
			{
				button.transform.localPosition = origPosition;
			}
		}
		
		private void BattleCharacterChanged (object sender, PropertyChangedEventArgs e)
		{
			// Property names are matched as exact strings sent by the character.
			if(e.PropertyName == "HPCurrent")
			{
				if(battleCharacter.IsDead())
				{
					commander.SetPortraitGrayLevel(1);
					uiButton.isEnabled = false;
					commander.HideSkillReady();
				}
				else if(team == Const.Team.Player)
				{
					commander.SetPortraitGrayLevel(0);
					uiButton.isEnabled = true;
				}
				else
				{
					commander.SetPortraitGrayLevel(0);
					uiButton.isEnabled = false;
					commander.HideSkillReady();
				}
				
				StartCoroutine(commander.UpdateHP(battleCharacter));
			}
			else if(e.PropertyName == "SkillCooldown")
			{
				StartCoroutine(commander.UpdateSkillCooldown(battleCharacter, true));
			}
			else if(e.PropertyName == "Buffs")
			{
				StartCoroutine(commander.UpdateBuffIcons(battleCharacter));
			}
			
			// The labels are refreshed on every property change, including names not matched
			// above.
			UpdateStats();
		}
		
		private void UpdateStats()
		{
			if(attackLabel != null)
			{
				attackLabel.text = this.battleCharacter.attack.ToString();
			}
			if(defenseLabel != null)
			{
				defenseLabel.text = this.battleCharacter.defense.ToString();
			}
			if(wisdomLabel != null)
			{
				wisdomLabel.text = this.battleCharacter.wisdom.ToString();
			}
			if(skillNameLabel != null)
			{
				// The skill name is looked up in the master data by the character's ActiveSkillId.
				skillNameLabel.text = ModelManager
					.Instance.Get<ThriftMasterData.MasterData>()
					.ActiveSkill[this.battleCharacter.Character.ActiveSkillId].Name;
			}
		}

		private void TriggerSwipe( Vector3 swipe )
		{
			Debug.Log("Swipe Debugger TriggerSwipe ");
			
			// A swipe blocked by the tutorial clears isSwipe, so the following click is not
			// suppressed on its account.
			if( !Singleton<TutorialController>.Instance.IsSwipeEnabled )
			{
				Debug.Log("Tutorial disabling swipe");
				
				isSwipe = false;
				
				return;
			}
			
			// Only the vertical distance counts: horizontal movement is ignored, and a downward
			// drag is negative and never reaches the threshold.
			if(swipe.y >= yThreshold)
			{
				Singleton<TutorialController>.Instance.Swipe();
				
				isSwipe = true;
				
				OnSelectClick(true);
			}
			else
			{
				Debug.Log("Swipe Debugger swipe.y = " + swipe.y.ToString() );
				
				Debug.Log("Swipe Debugger yThreshold = " + yThreshold.ToString() );
				
				isSwipe = false;
			}
		}

    }
}
