/* Stand-in for the EID210 register header: nothing is needed here. */
