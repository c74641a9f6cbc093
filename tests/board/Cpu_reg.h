/* Stand-in for the CPU register header: nothing is needed here. */
