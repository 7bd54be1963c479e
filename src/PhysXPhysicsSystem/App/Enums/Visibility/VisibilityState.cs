namespace iBJHpnkyvFUFnhpn12w
{
	internal enum VisibilityState
	{
		Hidden,
		Visible
	}
}
