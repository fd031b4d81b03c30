/*
 * Wraps a TextMesh so callers can set and read plain text while the mesh shows it either as typed
 * or masked with asterisks, optionally followed by a cursor bar. m_orgText keeps the unmasked
 * string, which GetText returns and SetTextCursor rebuilds the display from.
 */
using UnityEngine;

public class rsq3DTextController : rsqMeshController {

	public bool passwordMode;
	
	TextMesh m_textMesh;
	
	string m_orgText = string.Empty;
	
	// unity only
	protected override void InitializeComponent(){
		
		m_textMesh = transform.GetComponent<TextMesh>() as TextMesh;
		
		if(m_textMesh != null){
			m_orgText = m_textMesh.text;
		}
	}
	
	// member func
	public void SetText(string text){
		
		if(passwordMode){
		
			// If no TextMesh was found at start-up, the component is enabled and the lookup is
			// retried; when it is still missing, nothing is stored.
			if(m_textMesh == null){
				enabled = true;
				m_textMesh = transform.GetComponent<TextMesh>() as TextMesh;
				if(m_textMesh != null){
					m_orgText = text;
					m_textMesh.text = string.Empty;
					// The display holds one asterisk per character, so "abc" shows as "***".
					for(int i=0;i<m_orgText.Length;++i){
						m_textMesh.text += "*";
					}
				}
			}else{
				
				m_orgText = text;
				m_textMesh.text = string.Empty;
				for(int i=0;i<m_orgText.Length;++i){
					m_textMesh.text += "*";
				}
			}
			
		}else{
		
			if(m_textMesh == null){
				enabled = true;
				m_textMesh = transform.GetComponent<TextMesh>() as TextMesh;
				if(m_textMesh != null){
					m_textMesh.text = text;
					m_orgText = m_textMesh.text;
				}
			}else{
				m_textMesh.text = text;
				m_orgText = text;
			}
		}
	}
	
	public string GetText(){
		return m_orgText;
	}
	
	public void SetTextCursor(bool bShowCursor){
		
		if(m_textMesh == null){
			enabled = true;
			m_textMesh = transform.GetComponent<TextMesh>() as TextMesh;
		}
		
		if(m_textMesh != null){
			
			if(passwordMode){
				if(bShowCursor){
					m_textMesh.text = string.Empty;
					for(int i=0;i<m_orgText.Length;++i){
						m_textMesh.text += "*";
					}
					// The cursor goes after the mask, so "abc" shows as "***|".
					m_textMesh.text += "|";
				}else{
					m_textMesh.text = string.Empty;
					for(int i=0;i<m_orgText.Length;++i){
						m_textMesh.text += "*";
					}
				}
			}else{
				if(bShowCursor){
					m_textMesh.text = m_orgText + "|";
				}else{
					m_textMesh.text = m_orgText;
				}
			}
		}
	}
}
