/* Stand-in for the licence-chip reader library: there is no chip here, so every check fails. */
int PiCheck(unsigned int port, int retry)
{
    (void)port;
    (void)retry;
    return -1;
}

int PiStop(void)
{
    return 0;
}
