/* Stand-in for the two user32.dll window calls the Word speller makes (FindWindow, SetParent) when it runs away from
   Windows: there are no Word windows here, so no window is found and none is re-parented. */
int FindWindow(const void *className, const void *windowName) { return 0; }
int SetParent(int child, int newParent) { return 0; }
