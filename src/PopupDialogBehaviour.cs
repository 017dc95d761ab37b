/*
 * Shows one yes/no dialog at a time in answer to ShowPopupEvent, subscribing only while enabled.
 * The event fills in the texts, shows the dialog and pauses the game, and OnYes or OnNo passes the
 * answer to the stored callback, hides the dialog and unpauses. A second event before an answer
 * replaces the first popup, whose callback is then never called.
 */
using UnityEngine;
using System;

public class PopupDialogBehaviour : MonoBehaviour {
	private PopupStructure _activePopup;
	
	public GameObject _dlg;
	
	public TextMesh _header;
	public TextMesh _details;
	public TextMesh _yesButton;
	public TextMesh _noButton;

	public class PopupStructure
	{
		public string Header {get;set;}
		public string Details {get;set;}
		public string YesButton {get;set;}
		public string NoButton {get;set;}
		public Action<bool> Callback {get;set;}
	}

	public class ShowPopupEvent : EventBase<PopupStructure> {};

	public void OnEnable() {
		EventAggregator.GetEvent<ShowPopupEvent>().Subscribe(OnShowPopupEvent);
	}

	public void OnDisable() {
		EventAggregator.GetEvent<ShowPopupEvent>().Unsubscribe(OnShowPopupEvent);
	}

	public void OnShowPopupEvent(PopupStructure popup) {
		_activePopup = popup;
		_header.text = _activePopup.Header;
		_details.text = _activePopup.Details;
		_yesButton.text = _activePopup.YesButton;
		_noButton.text = _activePopup.NoButton;
		_dlg.SetActive(true);
		
		GameManager.Paused = true;
	}
	
	public void OnYes() {
		_activePopup.Callback(true);
		_dlg.SetActive(false);
		
		GameManager.Paused = false;
	}
	
	public void OnNo() {
		_activePopup.Callback(false);
		_dlg.SetActive(false);
		
		GameManager.Paused = false;
	}
}
