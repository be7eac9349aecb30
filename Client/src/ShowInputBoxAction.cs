/*
 * Opens an input box by dispatching E_ShowInputBox with a string title and a character limit; the
 * entered text goes into InputStringVariable, and then every Callback action runs in array order.
 */
using UnityEngine;


public class ShowInputBoxAction : ScriptAction
{
	public ScriptVariable TitleVariable;
	
	public ScriptVariable InputStringVariable;
	
	public ScriptAction[] Callback;
	
	public int characterLength = 0;
	
	protected override void RunImp()
	{
		// The title must be assigned, non-null and string-typed, and the input variable must be
		// string-typed; any failed check logs and opens nothing.
		if(TitleVariable == null)
		{
			base.LogError("null variable!");
			return;
		}
		
		if(TitleVariable.getValue() == null)
        {
 			base.LogError("");
            return;
        }
		
        if(TitleVariable.getType() != typeof(string))
        {
 			base.LogError("");
            return;
        }
		
		if(InputStringVariable == null)
        {
 			base.LogError("");
            return;
        }
		
        if(InputStringVariable.getType() != typeof(string))
        {
 			base.LogError("");
            return;
        }
		
		EventManager.DispatchEvent(new E_ShowInputBox((string)TitleVariable.getValue(), characterLength, (string input) => {
				
				InputStringVariable.setValue(input);
				
				foreach (ScriptAction action in Callback)
				{
					action.Run ();
				}
				
				
			}));
		

	}
}
