// one class, two names (shared/gaps.md §1): each line joins the name that some files use to the class that is declared
global using midetor3DTextController = rsq3DTextController;
global using midetorTUX_ObjectBase = rsqTUX_ObjectBase;
global using midetorTagController = rsqTagController;
global using midetorTimeMgr = rsqTimeMgr;
global using midetorTouchState = rsqTouchState;
global using midetorUnity = rsqUnity;
global using rsqGUIBaseController = midetorGUIBaseController;
global using rsqGUITagController = midetorGUITagController;
global using rsqMeshController = midetorMeshController;
global using rsqTUX_Graphic = midetorTUX_Graphic;
