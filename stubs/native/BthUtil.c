/* Stand-in for the device's BthUtil.dll: the Bluetooth radio's mode (0 off, 1 connectable,
   2 discoverable), off until it is set. */
static int mode;

int BthGetMode(int *result)
{
	*result = mode;
	return 0;
}

int BthSetMode(int value)
{
	if (value < 0 || value > 2) return 87; /* ERROR_INVALID_PARAMETER */
	mode = value;
	return 0;
}
