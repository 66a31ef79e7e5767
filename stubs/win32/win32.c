/* Stand-in for the user32.dll entry points that the programs call on their jobs' paths and that
   Mono does not have. There is no Windows window manager here, so each does the plain thing:
   ReleaseCapture lets go of nothing and succeeds; SendMessage has no window procedure to reach and
   answers 0; the window searches (FindWindow, FindWindowEx, EnumChildWindows, GetParent) find no
   window of another program, so they answer 0 / no call. Mapped by <dllmap dll="user32.dll"> in the
   config files beside the assemblies. */

int ReleaseCapture(void)
{
	return 1;
}

long SendMessage(void *hWnd, int msg, long wParam, long lParam)
{
	return 0;
}

void *FindWindow(const char *className, const char *windowName)
{
	return 0;
}

void *FindWindowEx(void *parent, void *childAfter, const char *className, const char *windowName)
{
	return 0;
}

int EnumChildWindows(void *parent, void *callback, long lParam)
{
	return 0;
}

void *GetParent(void *hWnd)
{
	return 0;
}
