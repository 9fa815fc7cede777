namespace Take6.Client {
}
