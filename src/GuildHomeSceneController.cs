/*
 * Single scene that switches among four guild panels (selection, details, own guild home, visit)
 * sharing one GuildHomeModel. When the model is set, every panel is initialized and one is chosen
 * from membership state and ids; panel events then drive further switches through LoadGuildUI,
 * which toggles panels, headers, footer and back-button target together. Panel events are
 * subscribed in OnEnable and removed in OnDisable. Errors raise a popup whose recovery step
 * returns home, rebuilds this scene, or reshows the last panel.
 */
using GuildConst;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using System.Collections.Generic;
using ThriftMasterData;
using UnityEngine;
using BridaFen.Common;

public class GuildHomeSceneController : SceneController<GuildHomeModel> {
	enum GuildUI {
		Select,
		Details,
		Home,
		Visit
	}

	[SerializeField] GuildSelectionController _selection;
	[SerializeField] GuildDetailsController _details;
	[SerializeField] GuildHomeController _home;
	[SerializeField] GuildVisitController _visit;
	[SerializeField] GameObject _mainHeader;
	[SerializeField] GameObject _subHeader;
	[SerializeField] GameObject _footer;
	[SerializeField] BackButton _backButton;

	//keeps track of the latest successfully (not failure popup) loaded ui for use on error recovery
	GuildUI _loadedUi;

	public override void OnBackButton() {
		// Clearing GuildId keeps a later model refresh from routing back to Details.
		model.GuildId = 0;
		LoadGuildUI(GuildUI.Select);
	}

	void OnEnable() {
		_selection.OnGuildSelected += GuildSelected;
		_selection.OnCreateClicked += HandleCreate;
		_selection.OnApplicationError += HandleError;
		_home.OnApplicationError += HandleError;
		_home.OnLeave += HandleLeave;
		_home.OnEdit += HandleEdit;
		_home.OnBank += HandleGuildBank;
		_details.OnApplicationError += HandleError;
		_details.OnJoined += HandleJoined;
		_details.OnRequested += HandleRequested;
	}

	void OnDisable() {
		_selection.OnGuildSelected -= GuildSelected;
		_selection.OnCreateClicked -= HandleCreate;
		_selection.OnApplicationError -= HandleError;
		_home.OnApplicationError -= HandleError;
		_home.OnLeave -= HandleLeave;
		_home.OnEdit -= HandleEdit;
		_home.OnBank -= HandleGuildBank;
		_details.OnApplicationError -= HandleError;
		_details.OnJoined -= HandleJoined;
		_details.OnRequested -= HandleRequested;
	}

	protected override void SceneController_OnModelChanged() {
		_selection.Initialize(model);
		_details.Initialize(model);
		_home.Initialize(model);
		_visit.Initialize(model);

		/*
		   If user has already joined a guild in this visit, load that guild's page
		   Only if:
		     1. user is already a guild member
		     2. guildId in the model  matches that of the user's 
		*/
		if (model.GamerGuild != null && model.GamerGuild.State == Const.GamerGuildState.HasGuild && model.GamerGuild.GuildId == model.GuildId) {
			// Reached only when the member's own guild equals the requested one: GuildId 5 with
			// membership in guild 5 lands here, while membership in guild 7 falls through to
			// Details.
			LoadGuildUI(GuildUI.Home);
			return;
		}
		//if guildDetails scene stack was pushed, guildDetails page must be loaded
		if (model.GuildId > 0) {
			LoadGuildUI(GuildUI.Details);
			return;
		}
		//load visit page if so specified
		if (model.VisitId > 0) {
			LoadGuildUI(GuildUI.Visit);
			return;
		}
		//default list page
		LoadGuildUI(GuildUI.Select);
	}

	void GuildSelected(long guildId) {
		model.GuildId = guildId;
		LoadGuildUI(GuildUI.Details);
	}

	void HandleCreate() {
		// Ignored while a modal sits on top of the stack, so a tap behind a popup cannot push
		// another scene.
		if (Singleton<MVPStack>.Instance.Peek().IsModal) return;
		List<GuildIcon> icons = SuperNovaModelManager.Instance.Get<MasterData>().GuildIcon;
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.GuildCreationEditScene) {
			Model = new GuildEditModel(true, icons, null)
		});
	}

	void HandleEdit(Guild guild) {
		if (Singleton<MVPStack>.Instance.Peek().IsModal) return;
		List<GuildIcon> icons = SuperNovaModelManager.Instance.Get<MasterData>().GuildIcon;
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.GuildCreationEditScene) {
			Model = new GuildEditModel(false, icons, guild)
		});
	}

	void HandleLeave() {
		//reset so that we are not in my guild mode
		model.GuildId = 0;

		// Empties the cached guild's event data so GetGuildEventData finds nothing after leaving.
		SuperNovaModelManager.Instance.Get<Guild>().GuildEventData = new Dictionary<string, GuildEventData>();

		LoadGuildUI(GuildUI.Select);
	}

	void HandleJoined() {
		// Adopts the joined guild's id so GuildId matches membership and a model refresh reopens
		// Home.
		model.GuildId = model.GamerGuild.GuildId;
		LoadGuildUI(GuildUI.Home);
	}

	void HandleRequested() {
		LoadGuildUI(GuildUI.Details);
	}

	void LoadGuildUI(GuildUI ui) {
		// Recorded before any toggling so HandleError can reshow this panel.
		_loadedUi = ui;

		// Exactly one of the four panels ends up active.
		_selection.gameObject.SetActive(ui == GuildUI.Select);
		_details.gameObject.SetActive(ui == GuildUI.Details);
		_home.gameObject.SetActive(ui == GuildUI.Home);
		_visit.gameObject.SetActive(ui == GuildUI.Visit);

		// Main header and footer belong to Select and Home; the sub header to Details and Visit.
		_mainHeader.SetActive(ui == GuildUI.Select || ui == GuildUI.Home);
		_subHeader.SetActive(ui == GuildUI.Details || ui == GuildUI.Visit);
		_footer.SetActive(ui == GuildUI.Select || ui == GuildUI.Home);

		switch (ui) {
			case GuildUI.Select:
				_backButton.alternateTarget = null;
				_selection.Show();
				break;
			case GuildUI.Details:
				// Details points the back button at this scene object; Home leaves whatever target
				// was set before.
				_backButton.alternateTarget = gameObject;
				_details.Show();
				break;
			case GuildUI.Home:
				_home.Show();
				break;
			case GuildUI.Visit:
				_backButton.alternateTarget = null;
				_visit.Show();
				break;
			default:
				break;
		}
	}

	void HandleError(int errorCode, string reason) {
		// This local shadows the controller's model field; the lambda holds the recovery step
		// handed to the popup.
		StandardPopupDataModel model = StandardPopupDataModel.Ok(BBLocalization.Get("error_guild_error_title"), Guild.ErrorCodeToString(errorCode), () => {
			switch (errorCode) {
				case (int)GuildConst.ApplicationError.ERROR_GUILD_DOES_NOT_EXIST:
					//return to home page
					Singleton<MVPStack>.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll);
					break;
				case (int)GuildConst.ApplicationError.ERROR_GAMER_ALREADY_IN_GUILD:
					//clear stale information and refresh
					RefreshHomeScene();
					break;
				case (int)GuildConst.ApplicationError.ERROR_GAMER_NOT_IN_GUILD:
				case (int)GuildConst.ApplicationError.ERROR_GUILD_ALREADY_EXISTS:
				default:
					// Every other code, including the two listed above, reshows the last loaded
					// panel.
					LoadGuildUI(_loadedUi);
					break;
			}
		});
		Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene));
	}

	void RefreshHomeScene() {
		// Rebuilds from the shared GamerGuild so the fresh scene's model change selects Home when
		// that record says HasGuild; with no record cached the empty model falls to the list.
		GuildHomeModel model;
		GamerGuild g = SuperNovaModelManager.Instance.Get<GamerGuild>();
		if (g != null) {
			model = new GuildHomeModel { GuildId = g.GuildId, GamerGuild = g };
		} else {
			model = new GuildHomeModel();
		}
		// ReplaceAll swaps the whole stack for the rebuilt scene.
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.GuildHomeScene) { Model = model }, StackBehaviour.ReplaceAll);
	}

	void HandleGuildBank(Guild guild) {
		if (Singleton<MVPStack>.Instance.Peek().IsModal) return;

		GuildBankModel model = new GuildBankModel(guild);
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.GuildBankScene, model));
	}
}
