// Stand-in for the system-font plug-in's UISysFontLabel3: the later version of UISysFontLabel2,
// used the same way.
public class UISysFontLabel3 : UISysFontLabel2
{
}
