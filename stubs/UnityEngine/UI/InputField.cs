// Stand-in for Unity's InputField: an editable text; typed characters go through onValidateInput ('\0' drops one) and
// characterLimit, each change fires onValueChanged, Enter fires onEndEdit. The text is shown in textComponent.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnValidateInput onValidateInput;
		public int characterLimit;
		public Text textComponent;
		string text_ = "";
		bool focused;

		public bool isFocused
		{
			get { return focused; }
		}

		// Set from code: single line, each character validated when a validator is set, cut at characterLimit.
		public string text
		{
			get { return text_; }
			set {
				string v = (value ?? "").Replace("\0", "").Replace("\n", "").Replace("\t", "");
				if (v == text_) {
					return;
				}
				if (onValidateInput != null) {
					text_ = "";
					foreach (char c in v) {
						if (characterLimit > 0 && text_.Length >= characterLimit) {
							break;
						}
						char k = onValidateInput(text_, text_.Length, c);
						if (k != '\0') {
							text_ += k;
						}
					}
				} else {
					text_ = characterLimit > 0 && v.Length > characterLimit ? v.Substring(0, characterLimit) : v;
				}
				changed();
			}
		}

		public void ActivateInputField()
		{
			if (IsActive() && IsInteractable()) {
				focused = true;
			}
		}

		internal override void click(int button)
		{
			if (takesClick(button)) {
				focused = true;
			}
		}

		// Keys typed into the field (Engine.Type): it takes focus as a click would; '\n' ends the edit.
		internal void typeText(string s)
		{
			ActivateInputField();
			if (!focused) {
				return;
			}
			foreach (char c in s) {
				if (c == '\n' || c == '\r') {
					focused = false;
					onEndEdit.Invoke(text_);
					return;
				}
				if (characterLimit > 0 && text_.Length >= characterLimit) {
					continue;
				}
				char k = onValidateInput != null ? onValidateInput(text_, text_.Length, c) : c;
				if (k == '\0') {
					continue;
				}
				text_ += k;
				changed();
			}
		}

		void changed()
		{
			if (textComponent != null) {
				textComponent.text = text_;
			}
			onValueChanged.Invoke(text_);
		}
	}
}
