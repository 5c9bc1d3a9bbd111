// the chat's page: no script of its own beyond the scroll to the last message
